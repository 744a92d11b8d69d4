// Starts the game as the Unity player would, then runs commands from a file given as argument, or
// from standard input, until `quit` or the end of the input. Option: --screen WxH.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		List<string> files = new List<string>();
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--screen" && i + 1 < args.Length) {
				string[] size = args[++i].Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
			} else {
				files.Add(args[i]);
			}
		}
		TextReader input = files.Count > 0 ? new StreamReader(files[0]) : Console.In;
		bool echo = files.Count > 0 || Console.IsInputRedirected;

		Host.Start();
		Console.WriteLine(Host.LoadingText);
		Host.Show();
		string line;
		while ((line = input.ReadLine()) != null) {
			if (echo) Console.WriteLine("> " + line);
			try {
				if (!Host.Execute(line)) return 0;
			} catch (Exception e) {
				Console.WriteLine("error: " + e);
			}
		}
		Application.Quit();
		return 0;
	}
}
