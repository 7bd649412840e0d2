// The start: loads the start menu and plays standard input, one step a line, printing what each step showed.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static partial class Game
{
	public static void Main (string[] args)
	{
		// The "--phone" flag, anywhere among the arguments, makes Start set the platform to
		// Android and isEditor to false, so Host.Frame then sends no OnDrawGizmos and no gizmo
		// lines are reported.
		Start (System.Array.IndexOf (args, "--phone") >= 0);
		// One frame runs before the first report, so that Start, Update and OnGUI have run and the
		// start menu's texts and textures are recorded.
		Play ("wait 1");
		System.Console.Write (Report ());
		string line;
		while ((line = System.Console.ReadLine ()) != null) {
			// Blank lines are neither echoed nor played, and they print no report.
			if (line.Trim () == "")
				continue;
			System.Console.WriteLine ("> " + line);
			// Errors from frames and target are raised before any frame runs; a bad axis value or
			// key name fails inside the frame loop, after the earlier frames of the line have
			// already played.
			try {
				Play (line);
			} catch (System.Exception e) when (e is System.FormatException || e is System.ArgumentException || e is System.IndexOutOfRangeException) {
				System.Console.WriteLine ("bad input: " + e.Message);
				continue;
			}
			System.Console.Write (Report ());
		}
	}

	/// <summary>
	/// One line of input: events split by ';' run together, and the line lasts as long as its longest.
	/// </summary>
	public static void Play (string line)
	{
		// events and points are parallel lists: points[i] is where events[i] aims, resolved once
		// before the first frame, so a click aims where its object stood when the line began.
		List<string[]> events = new List<string[]> ();
		List<Vector2> points = new List<Vector2> ();
		int length = 0;
		foreach (string part in line.Split (';')) {
			string[] e = part.Trim ().Split (' ', System.StringSplitOptions.RemoveEmptyEntries);
			if (e.Length == 0)
				continue;
			events.Add (e);
			points.Add (e [0] == "click" || e [0] == "touch" ? target (e [1]) : new Vector2 ());
			// A line lasts as long as its longest event, so "key Space 3; click play1" plays three
			// frames, with the key held in all three and the click only in frame 0.
			length = System.Math.Max (length, frames (e));
		}
		for (int f = 0; f < length; f++) {
			// The device input is cleared every frame, so an event feeds input only while f is
			// less than its own frame count.
			Host.axes.Clear ();
			Host.keys.Clear ();
			Host.touches.Clear ();
			Host.click = null;
			for (int i = 0; i < events.Count; i++) {
				string[] e = events [i];
				if (f >= frames (e))
					continue;
				if (e [0] == "axis")
					Host.axes [e [1]] = float.Parse (e [2]);
				else if (e [0] == "key")
					Host.keys.Add (System.Enum.Parse<KeyCode> (e [1], true));
				else if (e [0] == "click")
					Host.click = points [i];
				else if (e [0] == "touch")
					Host.touches.Add (new Touch { fingerId = i, position = points [i],
						phase = f == 0 ? TouchPhase.Began : f == frames (e) - 1 ? TouchPhase.Ended : TouchPhase.Stationary });
			}
			Host.Frame ();
		}
	}

	static int frames (string[] e)
	{
		switch (e [0]) {
		case "wait":
			// "wait 0" adds no frames; a line of only zero-length events plays nothing.
			return int.Parse (e [1]);
		case "axis":
			return int.Parse (e [3]);
		case "key":
		case "touch":
			return int.Parse (e [2]);
		case "click":
			return 1;
		}
		throw new System.FormatException ("no such input: " + e [0]);
	}

	/// <summary>
	/// An object's name, or X,Y in pixels.
	/// </summary>
	static Vector2 target (string name)
	{
		// Only text with exactly two comma-separated parts is read as pixel coordinates; anything
		// else is looked up as an object name.
		string[] xy = name.Split (',');
		if (xy.Length == 2)
			return new Vector2 (float.Parse (xy [0]), float.Parse (xy [1]));
		GameObject g = GameObject.Find (name);
		if (g == null)
			throw new System.ArgumentException ("no object named " + name);
		return Host.ScreenPoint (g);
	}

	/// <summary>
	/// What the last frame showed, and where the Player is and how far it is turned.
	/// </summary>
	public static string Report ()
	{
		StringBuilder s = new StringBuilder ();
		s.AppendLine ("scene: " + Application.loadedLevelName);
		s.AppendLine ("texts: " + string.Join (" | ", Host.Texts ().FindAll (t => t.Trim () != "")));
		s.AppendLine ("shown: " + string.Join (", ", Host.Shown ()));
		foreach (string l in Host.Lines ())
			s.AppendLine ("line: " + l);
		if (Camera.main != null)
			s.AppendLine ("camera: " + Camera.main.transform.position);
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player != null) {
			float turned = player.transform.rotation.eulerAngles.z;
			// eulerAngles.z lies in 0 to 360 and is folded into -180 to 180, so 350 is printed as
			// -10.0.
			s.AppendLine ("player: " + player.transform.position + " turned " + (turned > 180 ? turned - 360 : turned).ToString ("F1") + " degrees");
		}
		return s.ToString ();
	}
}
