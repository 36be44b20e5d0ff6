/*
 * Declares the COM interop types used to render a file's image through the shell: the SIZE struct
 * passed by value, the shell item interface, the image factory interface obtained from it, and the
 * flag enums they take.
 */
using System;
using System.Runtime.InteropServices;


namespace SubLcdUtility
{
    #region ベクトル構造体
    /// <summary>
    /// Fields are laid out in declaration order, width then height, as GetImage receives them by
    /// value.
    /// </summary>
    public struct SIZE
    {
        public int cx;
        public int cy;

        public SIZE(int cx, int cy)
        {
            this.cx = cx;
            this.cy = cy;
        }
    }
    #endregion

    #region IShellItem（64bit共用）
    [Flags]
    public enum SIGDN : uint
    {
        SIGDN_NORMALDISPLAY = 0,
        SIGDN_PARENTRELATIVEPARSING = 0x80018001,
        SIGDN_PARENTRELATIVEFORADDRESSBAR = 0x8001c001,
        SIGDN_DESKTOPABSOLUTEPARSING = 0x80028000,
        SIGDN_PARENTRELATIVEEDITING = 0x80031001,
        SIGDN_DESKTOPABSOLUTEEDITING = 0x8004c000,
        SIGDN_FILESYSPATH = 0x80058000,
        SIGDN_URL = 0x80068000
    }
    [ComImport, Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItem
    {
        void NotImpl1();
        void NotImpl2();
        void NotImpl3();
        void NotImpl4();
    }
    #endregion
    #region IShellItemImageFactory（64bit用）
    [ComImport]
    [Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[System.Security.SuppressUnmanagedCodeSecurity()]
    internal interface IShellItemImageFactory
    {
        /// <summary>
        /// Writes an HBITMAP handle into phbm, which VistaIcon copies into a Bitmap and then frees.
        /// </summary>
        void GetImage(
            [In, MarshalAs(UnmanagedType.Struct)] SIZE size,
            [In] SIIGBF flags,
            [Out] out IntPtr phbm);
    };
    [Flags]
    internal enum SIIGBF
    {
        /// <summary>
        /// This value is zero, so requesting it alone sets no bit; the other values are single bits
        /// that can be combined.
        /// </summary>
        SIIGBF_RESIZETOFIT = 0x00,
        SIIGBF_BIGGERSIZEOK = 0x01,
        SIIGBF_MEMORYONLY = 0x02,
        SIIGBF_ICONONLY = 0x04,
        SIIGBF_THUMBNAILONLY = 0x08,
        SIIGBF_INCACHEONLY = 0x10
    }
    #endregion
}
