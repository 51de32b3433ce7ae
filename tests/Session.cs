using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// A host started as README says and played a command at a time: after each command the host's
/// reply to an unknown word marks the end of what that command printed.
/// </summary>
public sealed class Session : IDisposable
{
    const string Mark = "unknown command: sync";
    readonly Process host;
    public readonly StringBuilder Log = new StringBuilder();

    public Session(GameRun run)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory
        };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--prefs", run.Prefs, "--seed", run.Seed.ToString() })
        {
            start.ArgumentList.Add(arg);
        }
        host = Process.Start(start);
    }

    public string Send(params string[] commands)
    {
        StringBuilder reply = new StringBuilder();
        foreach (string command in commands)
        {
            host.StandardInput.WriteLine(command);
        }
        host.StandardInput.WriteLine("sync");
        string line;
        while ((line = host.StandardOutput.ReadLine()) != null && line != Mark)
        {
            reply.AppendLine(line);
        }
        Log.Append(reply);
        return reply.ToString();
    }

    /// <summary>Pixel positions of the shown colliders whose object's name starts with prefix.</summary>
    public List<(float x, float y)> Where(string prefix)
    {
        return Positions(Send("show"), prefix);
    }

    static List<(float x, float y)> Positions(string shown, string prefix)
    {
        return shown.Split('\n').Where(l => l.StartsWith(prefix) && l.Contains(" @ "))
            .Select(l => l.Substring(l.IndexOf(" @ ") + 3).Trim().Split(','))
            .Select(p => (float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture))).ToList();
    }

    /// <summary>Plays a round for about that long, or until the death or the text until, dragging the
    /// piece to the spot of the screen farthest from every enemy, or, when chase is set, onto a bonus
    /// at least 250 pixels from every enemy, or, with keep, to the safe spot nearest that many pixels
    /// from the enemy named Enemy.</summary>
    public string Dodge(float seconds, bool chase = false, string until = "Death (Sounds)", float keep = 0)
    {
        int start = Log.Length;
        for (int frames = 0; frames < seconds * 60; frames += 2)
        {
            string shown = Send("show");
            string played = Log.ToString(start, Log.Length - start);
            if (played.Contains("Death (Sounds)") || played.Contains(until))
            {
                break;
            }
            List<(float x, float y)> enemies = Positions(shown, "Enemy");
            List<(float x, float y)> main = Positions(shown, "Enemy ");
            List<(float x, float y)> bonuses = chase ? Positions(shown, "Bonus")
                .Where(b => enemies.All(e => (e.x - b.x) * (e.x - b.x) + (e.y - b.y) * (e.y - b.y) > 250 * 250)).ToList() : new List<(float x, float y)>();
            (float x, float y) best = (540, 285);
            if (bonuses.Count > 0)
            {
                best = bonuses[0];
            }
            else
            {
                float far = float.MinValue;
                for (float x = 150; x <= 930; x += 130)
                {
                    for (float y = 150; y <= 1770; y += 135)
                    {
                        float near = enemies.Select(e => (e.x - x) * (e.x - x) + (e.y - y) * (e.y - y)).DefaultIfEmpty(1e9f).Min();
                        if (keep > 0 && main.Count > 0 && near > 300 * 300)
                        {
                            near = 1e9f - Math.Abs((float)Math.Sqrt((main[0].x - x) * (main[0].x - x) + (main[0].y - y) * (main[0].y - y)) - keep);
                        }
                        if (near > far)
                        {
                            far = near;
                            best = (x, y);
                        }
                    }
                }
            }
            Send(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", best.x, best.y));
        }
        return Log.ToString(start, Log.Length - start);
    }

    public void Dispose()
    {
        try
        {
            host.StandardInput.Close();
        }
        catch (IOException)
        {
        }
        host.WaitForExit(60000);
        host.Dispose();
    }
}
