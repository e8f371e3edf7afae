/*
 * Builds and loads the scenes, then runs each line from standard input as a command until quit or
 * end of input, echoing lines when input is redirected so transcripts show what ran.
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Launch();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Commands.Run(line)) break;
		}
	}
}
