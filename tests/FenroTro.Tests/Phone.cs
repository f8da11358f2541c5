using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace FenroTro.Tests
{
    /// <summary>
    /// Starts the app as Android does, through the host in stubs/AndroidHost (one process per
    /// session, a files folder kept across sessions), and returns what the screen showed.
    /// </summary>
    sealed class Phone : IDisposable
    {
        readonly string _data_dir = Path.Combine(Path.GetTempPath(), "fenrotro-test-" + Guid.NewGuid().ToString("N"));
        readonly string _locale;

        public Phone(string locale = "en_US") => _locale = locale;

        /// <summary>Runs one session; item 0 is the first screen, item i the screen after input i.</summary>
        public List<string> Run(params string[] inputs)
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"), "--data", _data_dir, "--locale", _locale })
                start.ArgumentList.Add(arg);
            using (var host = Process.Start(start))
            {
                host.BeginErrorReadLine();
                var input = new StreamWriter(host.StandardInput.BaseStream, new UTF8Encoding(false));
                foreach (var line in inputs) input.WriteLine(line);
                input.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                var screens = new List<string> { "" };
                foreach (var line in output.Split('\n').Select(line => line.TrimEnd('\r')))
                {
                    if (line.StartsWith("$ ")) screens.Add("");
                    else screens[screens.Count - 1] += line + "\n";
                }
                return screens;
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(_data_dir)) Directory.Delete(_data_dir, true);
        }

        /// <summary>The list rows of a screen, without their pictures.</summary>
        public static List<string> Rows(string screen)
            => screen.Split('\n').Where(line => line.StartsWith("> ")).Select(line => string.Join(" | ", line.Substring(2).Split(" | ").Where(part => !part.StartsWith("image: ")))).ToList();

        /// <summary>The ramen names of a screen's list rows.</summary>
        public static string[] Names(string screen) => Rows(screen).Select(row => row.Split(" | ").First(part => part != "NEW")).ToArray();
    }
}
