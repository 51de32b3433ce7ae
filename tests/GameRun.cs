using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host as README does, with its own prefs file and seed, and feeds it commands.
/// </summary>
public class GameRun
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    public int Seed = 1;
    public int ExitCode;

    /// <summary>Stores a pref before the next start, as an earlier run would have (bools are ints).</summary>
    public GameRun With(string key, object value)
    {
        string type = value is int ? "int" : value is float ? "float" : "string";
        File.AppendAllText(Prefs, key + "\t" + type + "\t" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) + "\n");
        return this;
    }

    /// <summary>One start of the host: the commands, then the end of input. Returns what it printed.</summary>
    public string Play(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory
        };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--prefs", Prefs, "--seed", Seed.ToString() })
        {
            start.ArgumentList.Add(arg);
        }
        using (Process host = Process.Start(start))
        {
            var output = host.StandardOutput.ReadToEndAsync();
            try
            {
                foreach (string command in commands)
                {
                    host.StandardInput.WriteLine(command);
                }
                host.StandardInput.Close();
            }
            catch (IOException)
            {
                // The game ended itself before reading every command.
            }
            host.WaitForExit(120000);
            ExitCode = host.ExitCode;
            return output.Result;
        }
    }

    /// <summary>The first run's commands to a round: past the preloader, the tutorial hidden, the piece touched.</summary>
    public static readonly string[] ToRound = { "wait 3", "touch 900 1500", "up", "touch 540 285" };

    /// <summary>The last text shown by `show` for an object.</summary>
    public static string Shown(string output, string name)
    {
        return Lines(output).Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).LastOrDefault();
    }

    /// <summary>The last value printed by `prefs` for a key.</summary>
    public static string Pref(string output, string key)
    {
        return Lines(output).Where(l => l.StartsWith(key + " = ")).Select(l => l.Substring(key.Length + 3)).LastOrDefault();
    }

    public static int Count(string output, string text)
    {
        return Regex.Matches(output, Regex.Escape(text)).Count;
    }

    public static string[] Lines(string output)
    {
        return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
    }
}
