/*
 * End-to-end tests of the handwriting pad running under mono. Each test writes a script of taps,
 * strokes, waits and screenshots, and Play starts the pad with SPA_SCRIPT pointing at that script.
 * The assertions then read the typed text from stdout, messages from stderr, and pixel colours
 * from the saved PNGs. The stroke and tap constants give screen positions on both canvases and the
 * buttons. Two tests instead load the pad's form through FormDriver and drive its tray menu and
 * debug window directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    public class PadTests
    {
        static readonly string Exe = Run.Exe("001_SLChrPad", "SLChrPad.exe");
        // The pad runs as the README starts it: through the copy of mono named after it.
        static readonly string Launcher = Path.Combine(Path.GetDirectoryName(Exe), "SLChrPad");

        /// <summary>
        /// Starts the pad from its folder with a touch script for the device stand-in, waits until
        /// the device has played it, then ends the pad. Returns the stand-in's and program's stderr.
        /// </summary>
        static string Play(Run r, string script, string args = "")
        {
            // The script is written into the run's own folder, and {dir} becomes that folder so
            // that save commands put the screenshots where Pixel and Count look for them.
            string file = Path.Combine(r.Dir, "touch.txt");
            File.WriteAllText(file, script.Replace("{dir}", r.Dir));
            // The working directory is the exe's folder, and Launcher replaces mono as the runner,
            // so the command line is Launcher followed by the quoted exe path.
            using (var p = r.Start(Exe, args, Path.GetDirectoryName(Exe), new Dictionary<string, string> { ["SPA_SCRIPT"] = file }, Launcher))
            {
                var until = DateTime.Now.AddSeconds(60);
                // Polls stderr every 100 ms for the done marker, stopping early if the pad has
                // exited and giving up after 60 seconds.
                while (!r.Stderr.Contains("SPA: script done") && !p.HasExited && DateTime.Now < until)
                    Thread.Sleep(100);
                // A pad that is still running is killed. The parameterless WaitForExit also waits
                // for the redirected stdout and stderr to drain, so Stderr and Typed are complete
                // afterwards.
                if (!p.HasExited) p.Kill();
                p.WaitForExit();
            }
            // If the script never finished, for example after a crash or at the 60-second limit,
            // the test fails with the whole stderr as its message.
            Assert.True(r.Stderr.Contains("SPA: script done"), r.Stderr);
            return r.Stderr;
        }

        static Color Pixel(Run r, string png, int x, int y)
        {
            // The Bitmap is disposed right after the one read, so the PNG file is not left open.
            using (var b = new Bitmap(Path.Combine(r.Dir, png))) return b.GetPixel(x, y);
        }

        [Fact]
        public void Start_PresentsThePadWithTheCursorAtTheStart()
        {
            using (var r = new Run())
            {
                // Waits 200 ms for the first frame before taking the screenshot.
                Play(r, "wait 200\nsave {dir}/screen.png\n");
                // The cursor is a black line left of the first sentence cell (x 67).
                Assert.Equal(Color.Black.ToArgb(), Pixel(r, "screen.png", 63, 60).ToArgb());
                // The point (290,300) lies on canvas 0 (x 156..423), which is white before any ink
                // is drawn.
                Assert.Equal(Color.White.ToArgb(), Pixel(r, "screen.png", 290, 300).ToArgb());
            }
        }

        // Strokes on canvas 0 (x 156..423) and canvas 1 (x 430..697), and the buttons' centres.
        const string H0 = "stroke 200 300 380 300\n", V0 = "stroke 250 200 250 400\n", D0 = "stroke 200 200 380 400\n";
        const string H1 = "stroke 480 300 660 300\n", V1 = "stroke 480 200 480 400\n";
        const string Close = "tap 767 76\n", Paste = "tap 650 135\n", Backspace = "tap 545 135\n", Space = "tap 439 135\n";
        const string Cand1 = "tap 767 181\n", Cand2 = "tap 767 237\n", Language = "tap 97 175\n";
        const string Alphabet = "tap 97 235\n", Numeric = "tap 97 295\n", Symbol = "tap 97 355\n", HalfWidth = "tap 97 415\n";
        /// <summary>
        /// Cell i is tapped at x 95+62i, y 62. For example, Cell(2) taps x 219, inside CellArea(2),
        /// which spans x 191..246.
        /// </summary>
        static string Cell(int i) => $"tap {95 + 62 * i} 62\n";

        static int Count(Run r, string png, Rectangle area, Func<Color, bool> match)
        {
            // Counts the pixels in area that pass match. Rectangle.Right and Bottom are exclusive,
            // so a 56-wide area scans exactly 56 columns.
            int n = 0;
            using (var b = new Bitmap(Path.Combine(r.Dir, png)))
                for (int x = area.Left; x < area.Right; x++)
                    for (int y = area.Top; y < area.Bottom; y++)
                        if (match(b.GetPixel(x, y))) n++;
            return n;
        }

        /// <summary>
        /// Blue picks out the pending character in a cell, and Dark picks out ink and fixed text.
        /// Both are loose thresholds on the channel values.
        /// </summary>
        static readonly Func<Color, bool> Blue = c => c.B > 200 && c.R < 60 && c.G < 60, Dark = c => c.R < 80 && c.G < 80 && c.B < 80;
        /// <summary>
        /// Cell i spans x 67+62i up to 122+62i and y 34 up to 89. Cell 9 is therefore the last one,
        /// ending at x 680.
        /// </summary>
        static Rectangle CellArea(int i) => new Rectangle(67 + 62 * i, 34, 56, 56);

        [Fact]
        public void Writing_OnEitherCanvas_ShowsInk_FiveCandidates_AndThePendingCharacter()
        {
            using (var r = new Run())
            {
                // The first screenshot follows one stroke on canvas 0, and the second follows a
                // further stroke on canvas 1.
                Play(r, H0 + "save {dir}/a.png\n" + V1 + "save {dir}/b.png\n");
                Assert.True(Dark(Pixel(r, "a.png", 290, 300)));
                // There are five candidate boxes at x 743..790, starting at y 157 and stepping 56
                // px down. Cand1 (y 181) and Cand2 (y 237) tap the centres of the first two.
                for (int i = 0; i < 5; i++)
                    Assert.True(Count(r, "a.png", new Rectangle(743, 157 + 56 * i, 48, 48), Dark) > 20);
                Assert.True(Count(r, "a.png", CellArea(0), Blue) > 20);
                // The stroke on canvas 1 fixes the character of canvas 0 and starts the next one.
                Assert.False(Dark(Pixel(r, "b.png", 290, 300)));
                Assert.True(Dark(Pixel(r, "b.png", 480, 300)));
                // The fixed character in cell 0 turns from blue to dark, and the pending character
                // moves to cell 1.
                Assert.Equal(0, Count(r, "b.png", CellArea(0), Blue));
                Assert.True(Count(r, "b.png", CellArea(0), Dark) > 20);
                Assert.True(Count(r, "b.png", CellArea(1), Blue) > 20);
            }
        }

        [Fact]
        public void ACandidateFixesTheCharacter_AndPasteTypesTheSentenceAndClearsIt()
        {
            using (var r = new Run())
            {
                // The leading Backspace acts on an empty sentence. The expected text shows that
                // Paste also takes the character still being written by V0, and that the second
                // Paste, on the now empty sentence, adds nothing to stdout.
                Play(r, Backspace + H0 + Cand2 + V0 + Paste + Paste);
                Assert.Equal("めゎ", r.Typed);
            }
        }

        [Fact]
        public void SentenceCells_Backspace_AndSpace_EditAtTheCursor()
        {
            using (var r = new Run())
            {
                Play(r, H0 + V1 + Cell(0) + D0 + Cand1        // ょ|むゎ
                        + Cell(2) + Backspace                  // ょ|ゎ   deletes left of the cursor
                        + H0 + Backspace                       // cancels the character being written
                        + Space + HalfWidth + Space            // ょ　 |ゎ
                        + Cell(9) + Cell(0) + Space + Paste);  // a cell past the text is ignored
                // In the expected text, the first Space is full width (U+3000), and the Spaces
                // after HalfWidth are plain. Cell(9) taps x 653, past the text, so the cursor
                // stays where it is. Cell(0) then moves the cursor to the start, and the last
                // Space lands before ょ.
                Assert.Equal(" ょ\u3000 ゎ", r.Typed);
            }
        }

        [Fact]
        public void LanguageAndCharacterTypeButtons_ChangeWhatIsRecognised()
        {
            using (var r = new Run())
            {
                // A character-type button pressed while a character is pending re-recognises that
                // character, so the candidate tapped next is of the new type.
                Play(r, Language + H0 + Cand1 + Paste                  // Chinese
                        + Language + H0 + Cand1 + Paste                // Korean
                        + Language + H0 + Alphabet + Cand1 + Paste     // re-recognised as a letter
                        + H0 + Numeric + Cand1 + Paste
                        + H0 + Symbol + HalfWidth + Cand1 + Paste);
                string s = r.Typed;
                // Each of the five Pastes types one UTF-16 unit. The ranges are CJK ideographs,
                // Hangul syllables, full-width letters, full-width digits, and then printable
                // ASCII, because TranslateUnicode2String shifts U+FF01..U+FF5E down by 0xFEE0 once
                // HalfWidth is on.
                Assert.Equal(5, s.Length);
                Assert.InRange(s[0], '\u4E00', '\u9FFF');
                Assert.InRange(s[1], '\uAC00', '\uD7A3');
                Assert.InRange(s[2], '\uFF21', '\uFF5A');
                Assert.InRange(s[3], '\uFF10', '\uFF19');
                Assert.InRange(s[4], '!', '~');
            }
        }

        [Fact]
        public void AFullSentence_AndAFailedRecognition_ShowTheirOverlays()
        {
            using (var r = new Run())
            {
                string ten = "";
                // Ten single strokes alternate between the canvases, so each stroke fixes the one
                // before it, and Cand1 then fixes the tenth.
                for (int i = 0; i < 10; i++) ten += i % 2 == 0 ? H0 : H1;
                // A bare tap on canvas 0 gives the failed recognition, and the 2300 ms wait lets
                // its alert close. After the sentence is full, H0 and Space each raise the
                // full-sentence alert.
                string err = Play(r, "tap 300 300\nwait 2300\n" + ten + Cand1 + H0 + Space + "save {dir}/full.png\n");
                Assert.Matches("alert: 文字を認識できませんでした。\r?\nもう一度書いてください。\nSPA: alert hidden", err);
                // Split returns one more piece than there are matches, hence the minus one, so
                // this asserts exactly two alerts.
                Assert.Equal(2, err.Split(new[] { "alert: これ以上文字を入力できません。" }, StringSplitOptions.None).Length - 1);
                Assert.True(Count(r, "full.png", CellArea(9), Dark) > 20);
                Assert.False(Dark(Pixel(r, "full.png", 290, 300)));  // the disabled canvas takes no ink
            }
        }

        [Fact]
        public void Close_ClearsThePad_AndReturnsToTheHomeMenu_PresentingAgainShowsItEmpty()
        {
            using (var r = new Run())
            {
                // Closes with one fixed character and one pending on canvas 1. The "present" step
                // shows the pad again, and the Paste afterwards has nothing to type.
                string err = Play(r, H0 + Cand1 + H1 + Close + "present\nsave {dir}/again.png\n" + Paste);
                Assert.Contains("SPA: ReturnHomeMenu", err);
                Assert.Equal("", r.Typed);
                Assert.Equal(0, Count(r, "again.png", CellArea(0), c => Dark(c) || Blue(c)));
                // The point (570,300) is where H1 left ink on canvas 1 before the pad was closed.
                Assert.False(Dark(Pixel(r, "again.png", 570, 300)));
            }
        }

        [Fact]
        public void Quit_EndsARunningPad()
        {
            // Started without a script. A second instance run with /quit must exit with 0 and make
            // the first instance end within 10 s.
            using (var r = new Run())
            using (var pad = r.Start(Exe, "", Path.GetDirectoryName(Exe), null, Launcher))
            {
                Thread.Sleep(3000);
                Assert.False(pad.HasExited);
                Assert.Equal(0, r.Exec(Exe, "/quit", 60000, Launcher));
                Assert.True(pad.WaitForExit(10000));
            }
        }

        [Fact]
        public void TrayMenu_ShowsTheForm_TheVersion_AndExits()
        {
            var pad = new FormDriver("001_SLChrPad", "SLChrPad.exe", "SLChrPad.SLChrPadForm");
            using (pad)
            {
                // Sets ShowIcon to 1 under the current user's key before the form is driven, which
                // is what lets TrayMenu_InForm expect a visible tray icon.
                pad.SetValue(false, @"Software\SHARP\SubLCD\SLChrPad", "ShowIcon", 1);
                pad.Drive("PadTests.TrayMenu_InForm");
            }
        }

        public static void TrayMenu_InForm(System.Windows.Forms.Form f)
        {
            var icon = FormDriver.Field<System.Windows.Forms.NotifyIcon>(f, "notifyIcon1");
            Assert.True(icon.Visible);
            FormDriver.Field<System.Windows.Forms.ToolStripMenuItem>(f, "ToolStripMenuShowForm").PerformClick();
            Assert.True(f.Visible);
            FormDriver.Field<System.Windows.Forms.ToolStripMenuItem>(f, "ToolStripMenuVersionInfo").PerformClick();
            Assert.Equal("手書き文字パッド", icon.BalloonTipTitle);
            Assert.Equal("ver. 1.0.0\nCopyright (C) SLChrPad", icon.BalloonTipText);
            f.Close();                                   // the window's X only hides it
            // After Close, the form must be neither disposed nor visible, so the exit menu item is
            // still there to use.
            Assert.False(f.IsDisposed || f.Visible);
            FormDriver.Field<System.Windows.Forms.ToolStripMenuItem>(f, "ToolStripMenuAppExit").PerformClick();
            FormDriver.Pump(() => f.IsDisposed);
            Assert.True(f.IsDisposed);
        }

        [Fact]
        public void DebugWindow_FiltersAndSavesTheLog_TheRecognitionData_AndFrame0_AndTargetsTheWindow()
        {
            var pad = new FormDriver("001_SLChrPad", "SLChrPad.exe", "SLChrPad.SLChrPadForm");
            using (pad)
            {
                // The 1500 ms wait comes before the first stroke, leaving time for
                // DebugWindow_InForm to set its checkboxes first.
                File.WriteAllText(Path.Combine(pad.Dir, "touch.txt"), "wait 1500\n" + H0 + Cand1 + Space + H0 + Cand1 + Paste + Paste);
                pad.Env["SPA_SCRIPT"] = Path.Combine(pad.Dir, "touch.txt");
                pad.Drive("PadTests.DebugWindow_InForm");
                Assert.Equal("む\u3000む", pad.Typed);
                // The text "1a2b" in textHwnd is taken as hexadecimal, and the pad focuses window
                // 0x1a2b before typing.
                Assert.Contains("user32: SetForegroundWindow(0x1a2b)", pad.Stderr);
                // The log, the recognition debug text and frame0 are all written under the config
                // folder of the run's HOME.
                string dir = Path.Combine(pad.Dir, ".config", "ExampleVendor", "SLChrPad");
                var log = System.Xml.Linq.XDocument.Load(Directory.GetFiles(dir, "SL*.xml")[0]);
                Assert.Contains(log.Descendants("Record"), e => (string)e.Attribute("Type") == "ButtonEvent" && e.Value == "Candidate1");
                Assert.Contains(log.Descendants("Record"), e => (string)e.Attribute("Type") == "SPACall");
                // checkSPATouch is never set, so touch events are filtered out of the saved log as
                // well as out of the list.
                Assert.DoesNotContain(log.Descendants("Record"), e => (string)e.Attribute("Type") == "SPATouchEvent");
                string debug = File.ReadAllText(Directory.GetFiles(dir, "SL*.txt")[0]);
                Assert.Contains("Candidate=0 Result=む", debug);
                // H0 starts at screen point (200,300). In canvas pixels that is 44,129, which puts
                // canvas 0's origin at x 156, y 171.
                Assert.Contains("Stroke 44,129", debug);
                using (var frame0 = new Bitmap(Path.Combine(dir, "frame0.bmp")))
                    Assert.Equal(1024, frame0.Width);
            }
        }

        public static void DebugWindow_InForm(System.Windows.Forms.Form f)
        {
            FormDriver.Field<System.Windows.Forms.ToolStripMenuItem>(f, "ToolStripMenuShowForm").PerformClick();
            FormDriver.Field<System.Windows.Forms.CheckBox>(f, "checkSaveLog").Checked = true;
            FormDriver.Field<System.Windows.Forms.CheckBox>(f, "checkRecogDebug").Checked = true;
            FormDriver.Field<System.Windows.Forms.CheckBox>(f, "checkButtonEvent").Checked = true;
            FormDriver.Field<System.Windows.Forms.CheckBox>(f, "checkSPACall").Checked = true;   // Space logs device calls
            FormDriver.Field<System.Windows.Forms.TextBox>(f, "textHwnd").Text = "1a2b";
            var list = FormDriver.Field<System.Windows.Forms.ListBox>(f, "SLLogList");
            Func<string> text = () => string.Join("\n", list.Items.Cast<object>());
            // SendKey is logged by the second Paste, which sends Enter on the empty sentence and
            // is the script's last step, so all earlier entries are already in the list.
            FormDriver.Pump(() => text().Contains("SendKey"));
            Assert.Contains("[Generic]SendInput \"む\u3000む\"", text());
            Assert.Contains("[Generic]SendKey \"{ENTER}\"", text());   // Enter with an empty sentence
            Assert.Contains("[Button]Candidate1", text());
            Assert.DoesNotContain("[SPATouch]", text());
            // The list must be empty after the clear button; frame 0 is then saved, and the saving
            // switches are turned off.
            FormDriver.Click(f, "buttonClear");
            Assert.Empty(list.Items);
            FormDriver.Click(f, "buttonSaveFrame0");
            FormDriver.Field<System.Windows.Forms.CheckBox>(f, "checkSaveLog").Checked = false;
            FormDriver.Field<System.Windows.Forms.CheckBox>(f, "checkRecogDebug").Checked = false;
        }
    }
}
