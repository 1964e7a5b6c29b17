// The start: does the engine's part and no more. It registers the game's scenes (built in code by
// SceneBuilder, as the scene files would hold them; art is blank placeholders), loads "Loader", runs
// the player loop for a few seconds of game time and prints what is on screen, as a screenshot would
// show it. No play is scripted here; saves go to Application.persistentDataPath (GAME_DATA_PATH).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main()
	{
		SceneBuilder.Register();
		Application.LoadLevel("Loader");
		Engine.Run(3f);

		Console.WriteLine("Screen:  " + GameMenu.Instance.CurrentMenuState);
		// an overlay counts only while its panel shows (CurrentOverlay starts at IAPGem, value 0)
		OverlayState en_overlay = GameMenu.Instance.CurrentOverlay;
		bool b_shown = en_overlay != OverlayState.None && GameMenu.Instance.o_panelManagerOverlay.go_panels[(int)en_overlay].activeSelf;
		Console.WriteLine("Overlay: " + (b_shown ? en_overlay.ToString() : "None"));
		foreach (Text o_text in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			if (o_text.text != string.Empty)
				Console.WriteLine("  " + PathOf(o_text.transform) + ": " + o_text.text.Replace("\n", " "));
		}

		// what a script threw or logged as an error, as the console would show it
		foreach (string s_error in Engine.loggedErrors)
			Console.Error.WriteLine("error: " + s_error);
		return Engine.loggedErrors.Count == 0 ? 0 : 1;
	}

	/// <summary>
	/// The object's path below its root, e.g. "Screens/Main/Coins".
	/// </summary>
	static string PathOf(Transform atr)
	{
		List<string> l_names = new List<string>();
		for (; atr.parent != null; atr = atr.parent) l_names.Insert(0, atr.name);
		return string.Join("/", l_names);
	}
}
