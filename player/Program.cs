using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel(0);
		// The load, then the first frame of the Loader scene, which asks for the sign-in on a first launch.
		Engine.Frame();
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Commands.Run(line)) break;
		}
	}
}
