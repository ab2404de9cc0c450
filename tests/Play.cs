using System;
using System.Diagnostics;
using System.IO;
using BusSimulator;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example afresh for each test, with no saved progress, and plays it through its commands.
/// </summary>
public abstract class Play {
	protected readonly StringWriter log = new StringWriter();

	protected Play(){
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		GlobalScript.soundState = true;
		GlobalScript.currentLevel = 0;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Host.Start();
	}

	protected static string Run(params string[] commands){
		string output = null;
		foreach(string command in commands){
			output = Host.Run(command);
			Assert.DoesNotContain("unknown", output);
		}
		return output;
	}

	protected static T Get<T>(string path) where T : class {
		return Host.Find(path).GetComponent<T>();
	}

	protected static bool Active(string path){
		return Host.Find(path).activeInHierarchy;
	}

	protected static float Alpha(string path){
		return Get<TweenAlpha>(path).value;
	}

	/// <summary>Runs the example as its own program in folder, with the commands as its input.</summary>
	protected static string RunProgram(string folder, params string[] commands){
		ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location) {
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using(Process program = Process.Start(start)){
			program.StandardInput.Write(string.Join("\n", commands) + "\n");
			program.StandardInput.Close();
			string output = program.StandardOutput.ReadToEnd();
			program.WaitForExit();
			return output;
		}
	}
}
