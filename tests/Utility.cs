using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs SubLcdUtility's main form in a child process; the installer stand-in has told it
    /// where its images are.
    /// </summary>
    public class Utility : FormDriver
    {
        public Utility() : base("003_SubLcdUtility", "SubLcdUtility.exe", "SubLcdUtility.utility")
        {
            Exec(Path.Combine(Root, "stubs", "sublcd-install"), "\"" + Bin + "\"", 60000, "sh");
        }
    }

    /// <summary>
    /// Runs a program's main form in a child process (this assembly as an exe), so that each test
    /// has its own registry folders. The child loads the program with its own config file, from
    /// its own folder as the program expects, shows the form, waits for it to load, then runs the
    /// static method named on the command line ("Class.Method") against the form.
    /// </summary>
    public class FormDriver : Run
    {
        public readonly string Bin, Program, FormType;
        public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

        public FormDriver(string folder, string program, string formType)
        {
            Bin = Path.GetDirectoryName(Exe(folder, program));
            Program = program;
            FormType = formType;
        }

        /// <summary>Runs the scenario method in the child; fails with its output if it failed.</summary>
        public void Drive(string scenario)
        {
            using (var p = Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.exe"), $"{scenario} {Program} {FormType}", Bin, Env))
            {
                if (!p.WaitForExit(60000)) { p.Kill(); throw new TimeoutException(scenario + Stderr); }
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(scenario + " failed:\n" + Stdout + Stderr);
            }
        }

        // ---- the child side ----

        public static int Main(string[] args)
        {
            if (AppDomain.CurrentDomain.FriendlyName != "utility")
            {
                var setup = new AppDomainSetup
                {
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationFile = Path.Combine(Environment.CurrentDirectory, args[1] + ".config"),
                };
                return AppDomain.CreateDomain("utility", null, setup).ExecuteAssembly(typeof(Utility).Assembly.Location, args);
            }
            try
            {
                var asm = Assembly.LoadFrom(Path.Combine(Environment.CurrentDirectory, args[1]));
                Form form = (Form)Activator.CreateInstance(asm.GetType(args[2]));
                form.Show();
                // Loaded: the utility reads its settings in its constructor; the pad has set up the
                // presented device.
                if (args[1] == "SLChrPad.exe") Pump(() => Field<bool>(form, "SPAValid"));
                string[] name = args[0].Split('.');
                typeof(Utility).Assembly.GetType("Tests." + name[0]).GetMethod(name[1]).Invoke(null, new object[] { form });
                Console.Out.Flush();
                Environment.Exit(0);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                Environment.Exit(1);
                return 1;
            }
        }

        /// <summary>Lets the form's message loop run until the condition holds (10 s at most).</summary>
        public static void Pump(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(20); } while (!done() && DateTime.Now < until);
            Application.DoEvents();
        }

        public static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        public static void Click(Form f, string button) => Field<Button>(f, button).PerformClick();

        /// <summary>Calls a method the control keeps to itself, as its window would.</summary>
        public static object Call(object o, string method, params object[] args)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null) return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, method);
        }

        /// <summary>The caption and the strings a dialog holds (a message box keeps its text in a field).</summary>
        public static string Text(Form d) =>
            d.Text + "|" + string.Join("|", d.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(d)));

        /// <summary>
        /// Answers the next dialog (message box, SubForm…) that the form opens while it waits:
        /// the action gets the dialog and closes it.
        /// </summary>
        public static void OnDialog(Form main, Action<Form> act)
        {
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var d = Application.OpenForms.Cast<Form>().LastOrDefault(x => x != main && x.Visible);
                if (d == null) return;
                t.Stop();
                act(d);
            };
            t.Start();
        }

        public static void Answer(Form main, DialogResult r) => OnDialog(main, d => d.DialogResult = r);

        /// <summary>Clicks the button with this text in a dialog (a file dialog reads its choice on its own button).</summary>
        public static void Press(Control c, string text)
        {
            var b = c.Controls.Cast<Control>().FirstOrDefault(x => x is Button && x.Text == text);
            if (b != null) ((Button)b).PerformClick();
            else foreach (Control x in c.Controls) Press(x, text);
        }
    }
}
