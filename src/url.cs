using UnityEngine;

public class url : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Opens the privacy policy page with Application.OpenURL.
	/// </summary>
	public void tikla()
	{
		Application.OpenURL ("http://gamestudio.example/PrivacyPolicy.html");
	}
}
