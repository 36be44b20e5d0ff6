using System;
using System.Windows.Forms;

namespace SLChrPad
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before any form or control is created, so this call
            // comes first.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop runs on the STA thread until the pad form closes.
            Application.Run(new SLChrPadForm());
        }
    }
}
