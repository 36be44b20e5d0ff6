using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    public class PadTests
    {
        static readonly string Exe = Run.Exe("001_SLChrPad", "SLChrPad.exe");

        /// <summary>
        /// Starts the pad from its folder with a touch script for the device stand-in, waits until
        /// the device has played it, then ends the pad. Returns the stand-in's and program's stderr.
        /// </summary>
        static string Play(Run r, string script, string args = "")
        {
            string file = Path.Combine(r.Dir, "touch.txt");
            File.WriteAllText(file, script.Replace("{dir}", r.Dir));
            using (var p = r.Start(Exe, args, Path.GetDirectoryName(Exe), new Dictionary<string, string> { ["SPA_SCRIPT"] = file }))
            {
                var until = DateTime.Now.AddSeconds(60);
                while (!r.Stderr.Contains("SPA: script done") && !p.HasExited && DateTime.Now < until)
                    Thread.Sleep(100);
                if (!p.HasExited) p.Kill();
                p.WaitForExit();
            }
            Assert.True(r.Stderr.Contains("SPA: script done"), r.Stderr);
            return r.Stderr;
        }

        static Color Pixel(Run r, string png, int x, int y)
        {
            using (var b = new Bitmap(Path.Combine(r.Dir, png))) return b.GetPixel(x, y);
        }

        [Fact]
        public void Start_PresentsThePadWithTheCursorAtTheStart()
        {
            using (var r = new Run())
            {
                Play(r, "wait 200\nsave {dir}/screen.png\n");
                // The cursor is a black line left of the first sentence cell (x 67).
                Assert.Equal(Color.Black.ToArgb(), Pixel(r, "screen.png", 63, 60).ToArgb());
                Assert.Equal(Color.White.ToArgb(), Pixel(r, "screen.png", 290, 300).ToArgb());
            }
        }
    }
}
