// Plays typed lines into the Player, as a user would, in a fresh data folder, with the server
// stand-in running; the output and the saved PlayerPrefs are read back.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Xunit;

public sealed class Session
{
	readonly Lazy<string> server = new Lazy<string>(StartServer);

	public string Data { get; } = Directory.CreateTempSubdirectory("game-test").FullName;
	public bool Online { get; set; } = true;
	public string Output { get; private set; } = "";

	/// <summary>Runs the Player on these lines (one run, ended by quit), adding to Output.</summary>
	public string Play(params string[] lines)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.Environment["STANDIN_DATA"] = Data;
		if (Online) info.Environment["STANDIN_SERVER"] = server.Value;
		else info.Environment.Remove("STANDIN_SERVER");
		using (Process p = Process.Start(info))
		{
			var stderr = p.StandardError.ReadToEndAsync();
			var stdout = p.StandardOutput.ReadToEndAsync();
			foreach (string line in lines) p.StandardInput.WriteLine(line);
			p.StandardInput.WriteLine("quit");
			p.StandardInput.Close();
			Assert.True(p.WaitForExit(120000), "the Player did not quit");
			string run = stdout.Result + stderr.Result;
			Output += run;
			return run;
		}
	}

	/// <summary>The server stand-in of this session (its own, so sessions share no posted data).</summary>
	public string Server { get { return server.Value; } }

	/// <summary>A value the game saved in PlayerPrefs, as text.</summary>
	public string Pref(string key)
	{
		string file = Path.Combine(Data, "PlayerPrefs.json");
		if (!File.Exists(file)) return null;
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			return doc.RootElement.TryGetProperty(key, out JsonElement v) ? (v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText()) : null;
	}

	static string StartServer()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "StandinServer.dll") + " " + port)
		{
			RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory,
		};
		Process server = Process.Start(info);
		server.OutputDataReceived += (s, e) => { };
		server.BeginOutputReadLine();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch (Exception) { } };
		string url = "http://127.0.0.1:" + port;
		for (int i = 0; i < 100; i++)
		{
			try
			{
				using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); return url; }
			}
			catch (SocketException) { Thread.Sleep(100); }
		}
		throw new InvalidOperationException("the server stand-in did not start");
	}
}
