using System;
using System.Runtime.InteropServices;

namespace SLChrPad
{
    /// <summary>
    /// Types characters into the foreground application with SendInput.
    /// </summary>
    static class InputEmu
    {
        private const UInt32 INPUT_KEYBOARD    = 1;
        private const UInt32 KEYEVENTF_KEYUP   = 0x0002;
        private const UInt32 KEYEVENTF_UNICODE = 0x0004;

        [StructLayout(LayoutKind.Sequential)]
        private struct KEYBDINPUT
        {
            public UInt16 wVk;
            public UInt16 wScan;
            public UInt32 dwFlags;
            public UInt32 time;
            public IntPtr dwExtraInfo;
        }

        /// <summary>
        /// The union in INPUT is as large as its mouse member, 8 bytes more than KEYBDINPUT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct INPUT
        {
            public UInt32     type;
            public KEYBDINPUT ki;
            public UInt64     padding;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern UInt32 SendInput(UInt32 nInputs, INPUT[] pInputs, Int32 cbSize);

        /// <summary>
        /// Types one UTF-16 unit (a surrogate pair goes as two calls) as key down and key up.
        /// </summary>
        public static void PostChar(char c)
        {
            INPUT[] inputs = new INPUT[2];
            for (int i = 0; i < 2; i++)
            {
                inputs[i].type = INPUT_KEYBOARD;
                inputs[i].ki.wScan = c;
                inputs[i].ki.dwFlags = KEYEVENTF_UNICODE | (i == 1 ? KEYEVENTF_KEYUP : 0);
            }
            SendInput((UInt32)inputs.Length, inputs, Marshal.SizeOf(typeof(INPUT)));
        }
    }
}
