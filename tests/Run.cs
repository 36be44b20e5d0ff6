/*
 * Test harness in which each Run owns a temporary folder that serves as HOME and as the base of
 * MONO_REGISTRY_PATH. It starts programs with stdout and stderr captured line by line, and maps
 * registry keys onto the folders where Mono keeps them, so tests can seed values before a run and
 * read them afterwards. Dispose deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Tests
{
    /// <summary>
    /// Starts a built program under mono the way its users do, with HOME and MONO_REGISTRY_PATH
    /// pointed at a fresh temporary folder, and reads the registry files it wrote.
    /// </summary>
    public class Run : IDisposable
    {
        static string root;
        /// <summary>
        /// Root is found once, on first use, and then reused for every Exe path.
        /// </summary>
        public static string Root => root ?? (root = FindRoot());
        /// <summary>
        /// A fresh GUID in "N" form, 32 hex digits without dashes, keeps each run's folder apart.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "sltest" + Guid.NewGuid().ToString("N"));
        public string Stdout = "", Stderr = "";
        /// <summary>What the program wrote to stdout, without the line end the reader adds.</summary>
        public string Typed => Stdout.TrimEnd('\n');

        public Run() { Directory.CreateDirectory(Dir); }

        static string FindRoot()
        {
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(d.FullName, "stubs", "Makefile"))) d = d.Parent;
            return d.FullName;
        }

        public static string Exe(string folder, string name) =>
            Path.Combine(Root, folder, "bin", "Debug", "net48", name);

        public Process Start(string exe, string args, string workDir = null, IDictionary<string, string> env = null, string runner = "mono")
        {
            // The exe path is quoted so a path with spaces stays one argument. The runner is mono
            // by default, or a launcher.
            var psi = new ProcessStartInfo(runner, "\"" + exe + "\" " + args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                WorkingDirectory = workDir ?? Dir,
            };
            // Moving HOME also moves the per-user files, including Mono's CurrentUser hive under
            // .mono/registry, while MONO_REGISTRY_PATH moves the machine hive under reg. KeyDir
            // follows this same layout.
            psi.EnvironmentVariables["HOME"] = Dir;
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Dir, "reg");
            // MONO_IOMAP=all lets Mono accept Windows-style paths, with backslashes and case
            // differences.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The caller's variables are applied last, so they can override the three above.
            if (env != null) foreach (var kv in env) psi.EnvironmentVariables[kv.Key] = kv.Value;
            var p = Process.Start(psi);
            // The handlers run on other threads, so appends are locked on this Run. A null Data
            // marks end of stream and is skipped, and each line gets back the "\n" that Typed
            // trims.
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (this) Stdout += e.Data + "\n"; };
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (this) Stderr += e.Data + "\n"; };
            // Line events only start after these calls, so attaching the handlers after
            // Process.Start loses no output.
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        public int Exec(string exe, string args, int timeoutMs = 60000, string runner = "mono")
        {
            using (var p = Start(exe, args, null, null, runner))
            {
                // On timeout, the process is killed and the exception carries its arguments.
                if (!p.WaitForExit(timeoutMs)) { p.Kill(); throw new TimeoutException(args); }
                // The second, untimed wait lets the asynchronous readers finish before ExitCode is
                // returned.
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// For example, KeyDir(false, @"Software\A\B") gives
        /// Dir/.mono/registry/CurrentUser/software/a/b: names are lowercased and backslashes become
        /// folder separators.
        /// </summary>
        string KeyDir(bool localMachine, string key) =>
            Path.Combine(localMachine ? Path.Combine(Dir, "reg", "LocalMachine") : Path.Combine(Dir, ".mono", "registry", "CurrentUser"),
                         key.Replace('\\', '/').ToLowerInvariant());

        public bool KeyExists(bool localMachine, string key) => Directory.Exists(KeyDir(localMachine, key));

        public string[] SubKeys(bool localMachine, string key) =>
            KeyExists(localMachine, key) ? Directory.GetDirectories(KeyDir(localMachine, key)).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];

        /// <summary>The value's text as Mono stored it, or null when it is missing.</summary>
        public string Value(bool localMachine, string key, string name)
        {
            string file = Path.Combine(KeyDir(localMachine, key), "values.xml");
            if (!File.Exists(file)) return null;
            // Returns the text of the first value element whose name attribute matches.
            var v = XDocument.Load(file).Root.Elements("value").FirstOrDefault(e => (string)e.Attribute("name") == name);
            return v?.Value;
        }

        /// <summary>Writes one value into a hive before a run, in Mono's own file format; null removes it.</summary>
        public void SetValue(bool localMachine, string key, string name, object value)
        {
            string dir = KeyDir(localMachine, key);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "values.xml");
            var doc = File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement("values"));
            // Any entry with the same name is removed first, so a value is never stored twice.
            doc.Root.Elements("value").Where(e => (string)e.Attribute("name") == name).Remove();
            if (value != null)
                doc.Root.Add(new XElement("value", new XAttribute("name", name), new XAttribute("type", value is int ? "int" : "string"), value.ToString()));
            doc.Save(file);
        }

        public void Dispose()
        {
            // Errors are ignored here, for example when a file in the folder is still open.
            try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
