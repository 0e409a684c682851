using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// A player at the game: starts the example (Example.exe) on its own fresh data folder, types the
/// commands and keeps what it printed; between runs it reads and writes the database that the game
/// left there.
/// </summary>
public sealed class Game : IDisposable
{
	public readonly string dataPath = Path.Combine(Path.GetTempPath(), "quiz-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>The rewarded video's ad unit id for the next runs; null keeps the example's.</summary>
	public string movieAdUnitId;

	public Game()
	{
		Directory.CreateDirectory(dataPath);
	}

	public void Dispose()
	{
		SqliteConnection.ClearAllPools();
		Directory.Delete(dataPath, true);
	}

	/// <summary>
	/// Starts the game, types the commands and returns what each printed: [0] the start, [i] the
	/// i-th command with the screen after it.
	/// </summary>
	public List<string> play(params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			StandardOutputEncoding = Encoding.UTF8,
		};
		info.EnvironmentVariables["PERSISTENT_DATA_PATH"] = dataPath;
		if (movieAdUnitId != null) info.EnvironmentVariables["MOVIE_AD_UNIT_ID"] = movieAdUnitId;
		using (Process p = Process.Start(info))
		{
			using (StreamWriter input = new StreamWriter(p.StandardInput.BaseStream, new UTF8Encoding(false)))
			{
				foreach (string command in commands) input.WriteLine(command);
			}
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return ("\n" + output).Split(new[] { "\n> " }, StringSplitOptions.None).ToList();
		}
	}

	/// <summary>The screen part of what a command printed.</summary>
	public static string screen(string printed)
	{
		return printed.Substring(printed.LastIndexOf("=== "));
	}

	string dbFile { get { return Path.Combine(dataPath, "UM.sqlite"); } }

	/// <summary>The game's database; the first start makes it, as on a phone.</summary>
	SqliteConnection open()
	{
		if (!File.Exists(dbFile)) play();
		SqliteConnection connection = new SqliteConnection("Data Source=" + dbFile + ";Version=3;");
		connection.Open();
		return connection;
	}

	SqliteCommand command(SqliteConnection connection, string sql, object[] args)
	{
		SqliteCommand cmd = new SqliteCommand(sql, connection);
		for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
		return cmd;
	}

	/// <summary>Runs a statement; values go in as @p0, @p1 ...</summary>
	public void exec(string sql, params object[] args)
	{
		using (SqliteConnection connection = open())
		using (SqliteCommand cmd = command(connection, sql, args))
		{
			cmd.ExecuteNonQuery();
		}
	}

	/// <summary>The first column of the first row, as a number.</summary>
	public long scalar(string sql, params object[] args)
	{
		using (SqliteConnection connection = open())
		using (SqliteCommand cmd = command(connection, sql, args))
		{
			return Convert.ToInt64(cmd.ExecuteScalar());
		}
	}
}
