/*
 * Starts the built example program under dotnet with a throwaway data folder and a command script,
 * and collects its standard output. The constructor creates the folder and Dispose deletes it. Run
 * can be called more than once, so a later process sees the save an earlier one wrote. Looks and
 * Count cut up or search that output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the example program as a child process with its own save folder and a command script,
/// and gives back what it printed.
/// </summary>
public sealed class ExampleRun : IDisposable
{
    public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "example-run-" + Guid.NewGuid().ToString("N"));

    public ExampleRun()
    {
        Directory.CreateDirectory(DataPath);
    }

    public string Run(string script, params (string name, string value)[] environment)
    {
        string baseDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        string framework = Path.GetFileName(baseDir);
        string configuration = Path.GetFileName(Path.GetDirectoryName(baseDir));
        // The test binaries sit in tests/bin/<configuration>/<framework>, so four levels up is the
        // folder that holds the example, whose build is found under the same configuration and
        // framework names.
        string root = Path.GetFullPath(Path.Combine(baseDir, "..", "..", "..", ".."));
        string scriptPath = Path.Combine(DataPath, "script.txt");
        File.WriteAllText(scriptPath, script);

        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = DataPath,
        };
        start.ArgumentList.Add(Path.Combine(root, "example", "bin", configuration, framework, "Example.dll"));
        start.ArgumentList.Add(scriptPath);
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        foreach (var (name, value) in environment)
            start.Environment[name] = value;

        using (Process process = Process.Start(start))
        {
            // Output is read to the end before WaitForExit, so a child that fills the pipe cannot
            // stall waiting for a reader.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// What each `look` printed, in order.
    /// </summary>
    public static List<string> Looks(string output)
    {
        List<string> screens = new List<string>();
        // Text before the first echoed `> look` is dropped, and each screen ends at the next `> `
        // prompt: "> look\nA\nB\n> wait 5" gives "A\nB".
        foreach (string part in output.Split("> look\n")[1..])
            screens.Add(part.Split("\n> ")[0]);
        return screens;
    }

    public static int Count(string output, string text)
    {
        // The text is escaped so it matches literally; matches do not overlap.
        return Regex.Matches(output, Regex.Escape(text)).Count;
    }

    public void Dispose()
    {
        Directory.Delete(DataPath, true);
    }
}
