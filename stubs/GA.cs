// Stands in for the GameAnalytics SDK: a plain stand-in that prints and keeps each design event name.
using System;
using System.Collections.Generic;

public class GA {

	public static GA API = new GA ();
	public static List<string> Events = new List<string> ();
	public DesignEvents Design = new DesignEvents ();

	public class DesignEvents {
		public void NewEvent (string name) {
			Console.Out.WriteLine ("GA event: " + name);
			Events.Add (name);
		}
	}
}
