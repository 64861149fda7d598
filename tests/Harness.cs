using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host (or the test driver) as a child process with its own data folder.</summary>
public class Game : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	public readonly string DataDir;

	public Game(string lang = "C.UTF-8", string dataDir = null, string program = "Example.dll", params string[] args)
	{
		DataDir = dataDir ?? NewDir();
		var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, program));
		foreach (string a in args) info.ArgumentList.Add(a);
		info.Environment["XDG_CONFIG_HOME"] = DataDir;
		info.Environment["LANG"] = info.Environment["LC_ALL"] = lang;
		process = Process.Start(info);
		process.StandardInput.AutoFlush = true;
	}

	public static string NewDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "tadpole-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Runs a whole command script and returns everything the game printed.</summary>
	public static string Run(string script, string lang = "C.UTF-8", string dataDir = null, params string[] args)
	{
		using (var game = new Game(lang, dataDir, "Example.dll", args)) return game.Finish(script);
	}

	public string Finish(string script = "")
	{
		process.StandardInput.Write(script.Replace("; ", "\n") + "\n");
		process.StandardInput.Close();
		string rest = process.StandardOutput.ReadToEnd();
		Assert.True(process.WaitForExit(120000));
		return output + rest;
	}

	/// <summary>Sends commands, then "show", and returns what came up to the end of the show.</summary>
	public string Show(string commands = "")
	{
		if (commands != "") process.StandardInput.WriteLine(commands.Replace("; ", "\n"));
		process.StandardInput.WriteLine("show");
		var seen = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null)
		{
			seen.AppendLine(line);
			if (line.StartsWith("objects ")) break;
		}
		output.Append(seen);
		return seen.ToString();
	}

	public void Dispose() { if (!process.HasExited) process.Kill(); }

	/// <summary>The save file read back with the game's own RC4Crypt and key.</summary>
	public static JsonData ReadSave(string dataDir)
	{
		string uid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		string hex = File.ReadAllText(Path.Combine(dataDir, "Tadpole", "UserData"));
		return JsonMapper.ToObject(RC4Crypt.Decrypt(hex, "RC4_CRYPT_KEY_PLACEHOLDER" + uid + uid));
	}

	public static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>A server (the receipt check's, or a rank server) answering every request with the given body.</summary>
	public static HttpListener Answering(string body, out string url)
	{
		url = "http://127.0.0.1:" + FreePort() + "/";
		var listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				try
				{
					var ctx = listener.GetContext();
					byte[] b = Encoding.UTF8.GetBytes(body);
					ctx.Response.OutputStream.Write(b, 0, b.Length);
					ctx.Response.Close();
				}
				catch (HttpListenerException) { return; }
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	/// <summary>The rank server stand-in on a free port; returns its URL.</summary>
	public static string RankServerUrl(out RankServer server)
	{
		int port = FreePort();
		server = new RankServer();
		server.Start(port);
		return "http://127.0.0.1:" + port + "/";
	}

	public static int Distance(string shown) { return int.Parse(shown.Split("distance ")[1].Split(' ')[0]); }

	/// <summary>Plays the tadpole up the pond: reads its x in each show and swings back toward the middle.</summary>
	public string Climb(Func<string, bool> until, string first = "wait 5.5")
	{
		string shown = Show(first);
		for (int i = 0; i < 600 && !until(shown); i++)
		{
			Assert.DoesNotContain("state GameOver", shown);
			string role = shown.Split('\n').First(l => l.StartsWith("role "));
			float x = float.Parse(role.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture);
			float hold = 0.6f + Math.Max(-0.25f, Math.Min(0.25f, x * 0.12f));
			shown = Show(string.Format(System.Globalization.CultureInfo.InvariantCulture, "hold {0:F2}; wait {1:F2}", hold, 1.2f - hold));
		}
		return shown;
	}
}
