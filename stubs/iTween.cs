// Stand-in for the iTween animation library: the two path calls the menu camera makes.
using UnityEngine;

public class iTween
{
	/// <summary>
	/// Puts the object at that fraction of the path's length, through the waypoints' positions.
	/// </summary>
	public static void PutOnPath (GameObject target, Transform[] path, float percent)
	{
		float length = 0;
		for (int i = 1; i < path.Length; i++)
			length += (path [i].position - path [i - 1].position).magnitude;
		float left = Mathf.Lerp (0, length, percent);
		Vector3 at = path [0].position;
		for (int i = 1; i < path.Length; i++) {
			Vector3 leg = path [i].position - path [i - 1].position;
			at = Vector3.Lerp (path [i - 1].position, path [i].position, leg.magnitude > 0 ? left / leg.magnitude : 1);
			left -= leg.magnitude;
			if (left <= 0)
				break;
		}
		target.transform.position = at;
	}

	/// <summary>
	/// Draws the path through the waypoints with gizmo lines.
	/// </summary>
	public static void DrawPath (Transform[] path)
	{
		for (int i = 1; i < path.Length; i++)
			Gizmos.DrawLine (path [i - 1].position, path [i].position);
	}
}
