using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace SLChrPad
{
    /// <summary>
    /// One point of a stroke, in canvas pixels (0..267).
    /// </summary>
    public struct HWRPOINT
    {
        public Int16 x;
        public Int16 y;

        public HWRPOINT(Int16 x, Int16 y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// One recognised character as it is shown and sent.
    /// </summary>
    public struct RecogResult
    {
        public string   ResultString;
        public UInt32   Utf32;
        /// <summary>True when ResultString holds a character followed by a combining mark.</summary>
        public bool     Composite;
        public bool     HalfWidth;
        public LocaleID Language;
    }

    /// <summary>
    /// Wrapper of the handwriting-recognition engine: keeps the strokes of the character being
    /// written and recognises them with the current character type, language and width.
    /// </summary>
    class SLRecognizer
    {
        public enum HWR_RET : short
        {
            HWR_SUCCESS = 1
        };

        public enum HWR_FUNC_RET : short
        {
            SUCCESS = 0x0000
        };

        public enum CharTypes
        {
            Auto,
            Alphabet,
            Numeric,
            Symbol
        };

        // The engine's limits
        private const int MaxNumberOfStrokes = 64;
        private const int MaxNumberOfPoints  = 4096;

        // ----------------------
        // Imported functions
        [DllImport("HWREngine.dll")]
        private static extern Int16 HWR_InitSystem(out Int16 status);
        [DllImport("HWREngine.dll")]
        private static extern void HWR_CloseSystem();
        [DllImport("HWREngine.dll")]
        private static extern Int16 HWR_Recognize(Int16[] xy, Int32[] lengths, Int32 strokes,
            Int32 charType, Int32 language, UInt32[] codes, ref Int32 count, out Int16 status);

        // ----------------------
        private List<HWRPOINT[]> m_Strokes = new List<HWRPOINT[]>();
        private int m_nNumberOfPoints;

        public CharTypes CharType { get; set; }
        public LocaleID  Language { get; set; }
        public bool      HalfWidth { get; set; }

        public Int16 HWR_sInitSystem(out Int16 status)
        {
            return HWR_InitSystem(out status);
        }

        public void HWR_sCloseSystem()
        {
            HWR_CloseSystem();
        }

        /// <summary>
        /// Keeps a copy of the stroke; the caller reuses its list. Ink past the engine's limits is
        /// left out.
        /// </summary>
        public void AddStroke(List<HWRPOINT> points)
        {
            if (m_Strokes.Count >= MaxNumberOfStrokes)
            {
                Trace.WriteLine(Properties.Resources.ErrMsgTooManyStrokes);
                return;
            }
            if (m_nNumberOfPoints + points.Count > MaxNumberOfPoints)
            {
                Trace.WriteLine(Properties.Resources.ErrMsgTooManyPoints);
                return;
            }
            if (points.Count > 0)
            {
                m_Strokes.Add(points.ToArray());
                m_nNumberOfPoints += points.Count;
            }
        }

        public void ClearStrokes()
        {
            m_Strokes.Clear();
            m_nNumberOfPoints = 0;
        }

        /// <summary>
        /// Recognises the strokes added since ClearStrokes. count is the capacity of results on
        /// input and the number of candidates found on output, best first.
        /// </summary>
        public Int16 HWR_sHWRecog(RecogResult[] results, ref int count, out Int16 status)
        {
            Int16[] xy = new Int16[m_nNumberOfPoints * 2];
            Int32[] lengths = new Int32[m_Strokes.Count];
            int n = 0;
            for (int i = 0; i < m_Strokes.Count; i++)
            {
                lengths[i] = m_Strokes[i].Length;
                foreach (HWRPOINT p in m_Strokes[i])
                {
                    xy[n++] = p.x;
                    xy[n++] = p.y;
                }
            }

            UInt32[] codes = new UInt32[Math.Min(count, results.Length)];
            Int32 found = codes.Length;
            Int16 ret = HWR_Recognize(xy, lengths, lengths.Length, (Int32)CharType, (Int32)Language,
                                      codes, ref found, out status);
            count = found;
            for (int i = 0; i < found; i++)
            {
                bool halfWidth = HalfWidth;
                bool composite;
                results[i].ResultString = TranslateUnicode2String(codes[i], ref halfWidth, out composite);
                results[i].Utf32        = codes[i];
                results[i].Composite    = composite;
                results[i].HalfWidth    = halfWidth;
                results[i].Language     = Language;
            }
            return ret;
        }

        /// <summary>
        /// Turns a code point into the string to show. With halfWidth set, a full-width form
        /// (U+3000, U+FF01..U+FF5E) becomes its half-width character; halfWidth then tells whether
        /// the result is half width.
        /// </summary>
        public string TranslateUnicode2String(UInt32 code, ref bool halfWidth, out bool composite)
        {
            composite = false;
            if (halfWidth)
            {
                if (code == 0x3000)
                {
                    return " ";
                }
                if (code >= 0xFF01 && code <= 0xFF5E)
                {
                    return char.ConvertFromUtf32((int)(code - 0xFEE0));
                }
                halfWidth = false;
            }
            return char.ConvertFromUtf32((int)code);
        }

        /// <summary>
        /// Writes the strokes of the character being fixed and the chosen candidate to the debug
        /// file, if one is open.
        /// </summary>
        public void SaveDebugData(StreamWriter w, int candId, string result)
        {
            if (w == null)
            {
                return;
            }
            w.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " Language=" + Language + " CharType=" + CharType
                        + " HalfWidth=" + HalfWidth + " Candidate=" + candId + " Result=" + result);
            foreach (HWRPOINT[] stroke in m_Strokes)
            {
                w.Write("  Stroke");
                foreach (HWRPOINT p in stroke)
                {
                    w.Write(" " + p.x + "," + p.y);
                }
                w.WriteLine();
            }
            w.Flush();
        }
    }
}
