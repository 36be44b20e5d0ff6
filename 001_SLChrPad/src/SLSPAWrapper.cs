/*
 * Wraps a native SPA.dll instance handle that drives a two-layer display. Initialize creates the
 * instance and registers the event callback, Acquire starts it, Setup reads the frame headers and
 * switches to the default 854x480 mode when needed, and ActivateLayer shows frame 0 on layer 0 and
 * frame 1 on layer 1. Drawing methods take a layer number (0 or 1), map it through FrameOfLayer to
 * a frame id, write into that frame and mostly invalidate the touched area. Components live in two
 * parallel lists kept in creation order, so the int ids that several methods take are list
 * positions, not SPA ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace SLChrPad
{
    /// <summary>
    /// Mirrors the Windows BITMAPINFOHEADER layout field for field, which lets Setup copy each
    /// frame's header straight from the pointer SPA_FM_GetInfo returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct BITMAPINFOHEADER
    {
        public UInt32 biSize;
        public Int32 biWidth;
        public Int32 biHeight;
        public Int16 biPlanes;
        public Int16 biBitCount;
        public UInt32 biCompression;
        public UInt32 biSizeImage;
        public Int32 biXPelsPerMeter;
        public Int32 biYPelsPerMeter;
        public UInt32 biClrUsed;
        public UInt32 biClrImportant;
    }

    public enum LocaleID
    {
        Null = 0,
        Japanese = 0x0411,      // 1041
        Korean = 0x0412,        // 1042 ko-KR
        Chinese = 0x0804        // 2052 zh-CN
    }

    /// <summary>
    /// Callback function to process event (Is called by SPA.dll)
    /// </summary>
    internal delegate void SPAEventCallback(IntPtr hdl, uint ev, uint par0, uint par1);

    #region Template Code from SPA.H
    /// <summary>
    /// Same field order as the Win32 RECT passed by reference to SPA_FM_InvalidateRect. Callers in
    /// this class set right and bottom to the last covered pixel, that is start plus size minus
    /// one.
    /// </summary>
    struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public RECT(int x1, int y1, int x2, int y2)
        {
            left = x1;
            top = y1;
            right = x2;
            bottom = y2;
        }
    }

    /// <summary>
    /// Template code a part of SPA.h
    /// </summary>
    class SLSPAWrapper
    {
        // ----------------------
        // Event macro (HIWORD)
        public const uint SPA_EVENT_CONNECTED = 0x00000001;
        public const uint SPA_EVENT_DISCONNECTED = 0x00000002;
        public const uint SPA_EVENT_GET_DISPLAY = 0x00000003;
        public const uint SPA_EVENT_LOST_DISPLAY = 0x00000004;

        /// <summary>
        /// Error events start at 0x80, apart from the connection events numbered 1 to 4.
        /// </summary>
        public const uint SPA_EVENT_ERR_UNKNOWN = 0x00000080;
        public const uint SPA_EVENT_ERR_PROTOCOL = 0x00000081;
        public const uint SPA_EVENT_ERR_MEMORY = 0x00000082;

        /// <summary>
        /// Queue overflow has all 32 bits set, so it cannot collide with any other code listed
        /// here.
        /// </summary>
        public const uint SPA_EVENT_ERR_QUEUE_OVERFLOW = 0xFFFFFFFF;

        /// <summary>
        /// Touch and gesture codes share the 0x02000000 range and count up from TouchDown.
        /// Component notifications use the 0x03000000 range.
        /// </summary>
        public const uint SPA_EVENT_TouchDown = 0x02000000;
        public const uint SPA_EVENT_TouchUp = 0x02000001;
        public const uint SPA_EVENT_TouchMove = 0x02000002;
        public const uint SPA_EVENT_GestureScroll = 0x02000003;
        public const uint SPA_EVENT_GestureRotate = 0x02000004;
        public const uint SPA_EVENT_GesturePinch = 0x02000005;

        public const uint SPA_EVENT_ComponentNotify = 0x03000005;   // Component

        /// <summary>
        /// Gives enum names to the raw event codes. The gesture codes have no entry, so casting one
        /// of them yields an unnamed value.
        /// </summary>
        public enum SPA_EVENT_TYPE : uint
        {
            SETYPE_CONNECTED            = SPA_EVENT_CONNECTED,
            SETYPE_DISCONNECTED         = SPA_EVENT_DISCONNECTED,
            SETYPE_PRESENTED            = SPA_EVENT_GET_DISPLAY,
            SETYPE_UNPRESENTED          = SPA_EVENT_LOST_DISPLAY,
            SETYPE_ERROR                = SPA_EVENT_ERR_UNKNOWN,
            SETYPE_PROTOCOL_ERROR       = SPA_EVENT_ERR_PROTOCOL,
            SETYPE_NOT_ENOUGH_MEMORY    = SPA_EVENT_ERR_MEMORY,
            SETYPE_QUEUE_OVERFLOW       = SPA_EVENT_ERR_QUEUE_OVERFLOW,
            SETYPE_TOUCH_EVENT          = SPA_EVENT_TouchDown,
            SETYPE_TOUCH_UP             = SPA_EVENT_TouchUp,
            SETYPE_TOUCH_MOVE           = SPA_EVENT_TouchMove,
            SETYPE_COMPONENT_EVENT      = SPA_EVENT_ComponentNotify
        };

        /// <summary>
        /// The values 1, 3, 7 and 15 each add one bit to the previous one, so each state contains
        /// the bits of every lower state. Reconnect switches on these exact values.
        /// </summary>
        public enum SPA_HANDLE_STATE {
            SHS_INVALID = 0,
            SHS_STOP = 1,
            SHS_RUNNING = 3,
            SHS_CONNECTED = 7,
            SHS_PRESENTED = 15
        };

        /// <summary>
        /// Sixteen-bit colour values for the SPA drawing calls. TransparentColor shares White's
        /// value, so the colour SetLayerOpacity passes as transparent is the same one
        /// ClearComponent fills with.
        /// </summary>
        public enum Colors
        {
            Black = 0x0000,
            Cyan = 0xbf1f,
            White = 0xffff,
            TransparentColor = 0xffff
        };

        // ----------------------
        // Frame macro
        private const uint SRCCOPY          = 0x00CC0020;

        /// <summary>
        /// The wrappers that check a result compare it against S_OK only, so S_FALSE counts as
        /// failure.
        /// </summary>
        public const int    S_OK            =  0;
        public const int    S_FALSE         =  1;

        // SPA logical coordinate: 16-bit fixed point
        public const uint MaxLogicalAxisX = 0x00010000;   // (65536)
        public const uint MaxLogicalAxisY = 0x00010000;   // (65536)
        /// <summary>
        /// Setup switches the display to this size when it differs. ScreenWidth and ScreenHeight
        /// report it until Setup runs.
        /// </summary>
        private const uint DefScreenWidth = 854;
        private const uint DefScreenHeight = 480;

        /// <summary>
        /// Whole-frame size used by the file upload, by SaveFrame and by full-frame invalidation.
        /// It does not depend on the screen size.
        /// </summary>
        private const uint FrameWidth = 1024;
        private const uint FrameHeight = 1024;

        /// <summary>
        /// Layer numbers double as indices into FrameOfLayer, which is why the drawing methods
        /// reject any other value before indexing.
        /// </summary>
        public const uint Layer0 = 0;
        public const uint Layer1 = 1;

        // ComponentType
        private const uint ComponentLayer = 0;
        /// <summary>
        /// Type name passed to CreateComponent. Every component is created on ComponentLayer, which
        /// is 0.
        /// </summary>
        public const string COMPONENTTYPE_INKING = "inking";

        // inking component
        public const uint INKING_STROKE_BEGIN = 1;
        public const uint INKING_STROKE_MOVE = 2;
        public const uint INKING_STROKE_FINISH = 3;
        public const uint INKING_COLOR_CHANGED = 4;
        public const uint INKING_STROKE_CHANGED = 5;

        // ----------------------
        // Imported functions
        [DllImport("SPA.dll")]
        private static extern IntPtr SPA_CreateInstance(IntPtr pUserPtr);
        [DllImport("SPA.dll")]
        private static extern void SPA_DeleteInstance(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern void SPA_EM_SetCallBack(IntPtr hSpa, IntPtr proc);
        [DllImport("SPA.dll")]
        private static extern SPA_HANDLE_STATE SPA_GetState(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern int SPA_Start(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern int SPA_Stop(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern int SPA_Disconnect(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern int SPA_ML_ReturnHomeMenu(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern int SPA_Reconnect(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern int SPA_ShowAlert(IntPtr hSpa, IntPtr wcMessage,
            uint pReserved1, uint pReserved2);
        [DllImport("SPA.dll")]
        private static extern int SPA_HideAlert(IntPtr hSpa);

        /// <summary>
        /// Frame manager calls take frame ids, not layer numbers, so the wrappers translate through
        /// FrameOfLayer first.
        /// </summary>
        [DllImport("SPA.dll")]
        private static extern int SPA_FM_GetCount(IntPtr hSpa);
        [DllImport("SPA.dll")]
        private static extern IntPtr SPA_FM_GetInfo(IntPtr hSpa, uint frameId);

        [DllImport("SPA.dll")]
        private static extern IntPtr SPA_FM_GetHandle(IntPtr hSpa, uint frameId);
        [DllImport("SPA.dll")]
        private static extern int SPA_FM_InvalidateRect(IntPtr hSpa, uint frameId,
            ref RECT pRect);
        [DllImport("SPA.dll")]
        private static extern int SPA_FM_FrameBmpBlit(IntPtr hSpa, uint dstFrameId,
            uint dstX, uint dstY, uint dstW, uint dstH,
            uint srcFrameId, uint srcX, uint srcY);
        [DllImport("SPA.dll")]
        private static extern int SPA_FM_DrawLine(IntPtr hSpa, uint frameId,
            uint x0, uint y0, uint x1, uint y1, ushort color, uint strokeWidth);
        [DllImport("SPA.dll")]
        private static extern int SPA_FM_ClearFrame(IntPtr hSpa,
            uint frameId, ushort color);
        [DllImport("SPA.dll")]
        private static extern int SPA_FM_ClearFrameRect(IntPtr hSpa, uint frameId,
            uint x, uint y, uint w, uint h, ushort color);
        [DllImport("SPA.dll")]
        private static extern int SPA_FM_SyncFrame(IntPtr hSpa,
            uint frameId, uint x, uint y, uint w, uint h);

        [DllImport("SPA.dll")]
        private static extern int SPA_DM_ChangeActiveFrame(IntPtr hSpa, uint layerId,
            byte alpha, int transparentColor, uint frameId, uint offsetX, uint offsetY);
        [DllImport("SPA.dll")]
        private static extern int SPA_DM_SetDisplayMode(IntPtr hSpa, uint w, uint h);
        [DllImport("SPA.dll")]
        private static extern int SPA_DM_GetDisplayMode(IntPtr hSpa, out uint width, out uint height);

        /// <summary>
        /// Component calls take BSTR strings, which the wrappers allocate and free around each
        /// call.
        /// </summary>
        [DllImport("SPA.dll")]
        private static extern int SPA_CM_Create(IntPtr hSpa, IntPtr componentType,
            uint layerId, out uint pComponentId);
        [DllImport("SPA.dll")]
        private static extern int SPA_CM_Destroy(IntPtr hSpa, uint ComponentId);
        [DllImport("SPA.dll")]
        private static extern int SPA_CM_SetPosition(IntPtr hSpa, uint ComponentId,
            uint x, uint y, uint w, uint h);
        [DllImport("SPA.dll")]
        private static extern int SPA_CM_SetTrait(IntPtr hSpa, uint ComponentId,
            IntPtr pPropName, IntPtr pPropValue);

        /// <summary>
        /// GDI functions that both UploadImage overloads use to copy a GDI bitmap into an SPA frame
        /// bitmap through two memory device contexts.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, UInt32 dwRop);

        // ----------------------
        private IntPtr m_hSPA = IntPtr.Zero;
        /// <summary>
        /// Frame count read by Setup, which requires at least two so that both frames named in
        /// FrameOfLayer exist.
        /// </summary>
        private int m_nNumberOfFrames;
        private BITMAPINFOHEADER[] m_bmInfoHeader;
        /// <summary>
        /// Maps layer number to frame id: layer 0 shows frame 0 and layer 1 shows frame 1.
        /// </summary>
        private uint[] FrameOfLayer = new uint[2] { 0, 1 };
        private uint m_nScreenWidth = DefScreenWidth;
        private uint m_nScreenHeight = DefScreenHeight;

        /// <summary>
        /// Parallel lists: index i holds a component's SPA id and the last position SPA accepted
        /// for it. CreateComponent appends to both lists together, so the indices stay aligned.
        /// </summary>
        private List<uint> m_nComponentId = new List<uint>();
        private List<Rectangle> m_ComponentRect = new List<Rectangle>();

        public uint ScreenWidth { get { return m_nScreenWidth; } }
        public uint ScreenHeight { get { return m_nScreenHeight; } }

        /// <summary>
        /// Must succeed before the other SPA calls here, since they all use the handle it stores.
        /// On a null handle it returns false and registers no callback.
        /// </summary>
        public bool Initialize(IntPtr proc)
        {
            m_hSPA = SPA_CreateInstance(IntPtr.Zero);
            if (m_hSPA == IntPtr.Zero)
                return false;
            SPA_EM_SetCallBack(m_hSPA, proc);
            return true;
        }

        /// <summary>
        /// Release runs first, so components are destroyed and the instance is stopped while the
        /// handle is still valid. The handle is deleted even if Release reports failure.
        /// </summary>
        public void Dispose()
        {
            Release();

            SPA_DeleteInstance(m_hSPA);
        }

        /// <summary>
        /// Returns SPA_Start's raw result, so callers compare it with S_OK themselves.
        /// </summary>
        public int Acquire()
        {
            return SPA_Start(m_hSPA);
        }

        /// <summary>
        /// Returns false if there are fewer than two frames, if the display mode cannot be read or
        /// if the mode change fails. Example: a reported 1280x720 differs from 854x480, so
        /// SetDisplayMode is called and, on success, the stored size becomes 854x480; a reported
        /// 854x480 is kept without a call.
        /// </summary>
        public bool Setup()
        {
            m_nNumberOfFrames = SPA_FM_GetCount(m_hSPA);
            if (m_nNumberOfFrames < 2)
            {
                return false;
            }

            m_bmInfoHeader = new BITMAPINFOHEADER[m_nNumberOfFrames];
            for (uint i = 0; i < m_nNumberOfFrames; ++i )
            {
                IntPtr info = SPA_FM_GetInfo(m_hSPA, i);
                m_bmInfoHeader[i] = (BITMAPINFOHEADER)Marshal.PtrToStructure(info, typeof(BITMAPINFOHEADER));
            }

            if (SPA_DM_GetDisplayMode(m_hSPA, out m_nScreenWidth, out m_nScreenHeight) != S_OK)
                return false;

            if (m_nScreenWidth != DefScreenWidth || m_nScreenHeight != DefScreenHeight)
            {
                if (SPA_DM_SetDisplayMode(m_hSPA, DefScreenWidth, DefScreenHeight) != S_OK)
                    return false;

                // Default display mode
                m_nScreenWidth = DefScreenWidth;
                m_nScreenHeight = DefScreenHeight;
            }

            return true;
        }

        /// <summary>
        /// Shows layer 0 at alpha 255 and layer 1 at alpha 0, each at offset 0,0 with -1 as the
        /// transparent colour. It stops at the first failed call, so layer 0 stays set if only
        /// layer 1 fails.
        /// </summary>
        public bool ActivateLayer()
        {
            // Set layer0 display-frame
            if (SPA_DM_ChangeActiveFrame(m_hSPA, Layer0, 255, -1, FrameOfLayer[Layer0], 0, 0) != S_OK)
                return false;

            // Set layer1 display-frame
            if (SPA_DM_ChangeActiveFrame(m_hSPA, Layer1, 0, -1, FrameOfLayer[Layer1], 0, 0) != S_OK)
                return false;

            return true;
        }

        /// <summary>
        /// Passes Colors.TransparentColor where ActivateLayer passes -1. The layer indexes
        /// FrameOfLayer directly, so only 0 or 1 is valid.
        /// </summary>
        public bool SetLayerOpacity(uint layer,byte alpha)
        {
            if (SPA_DM_ChangeActiveFrame(m_hSPA, layer , alpha,(int)Colors.TransparentColor, FrameOfLayer[layer] , 0, 0) != S_OK)
                return false;

            return true;
        }

        /// <summary>
        /// Destroys every tracked component and ignores each result, then stops the instance. The
        /// return value reflects SPA_Stop alone, and the id lists are left unchanged.
        /// </summary>
        public bool Release()
        {
            for (int i = 0; i < m_nComponentId.Count; i++)
            {
                SPA_CM_Destroy(m_hSPA, m_nComponentId[i]);
            }

            if (SPA_Stop(m_hSPA) != S_OK)
                return false;
            return true;
        }

        public bool ReturnHomeMenu()
        {
            if (SPA_ML_ReturnHomeMenu(m_hSPA) != S_OK)
                return false;
            return true;
        }

        /// <summary>
        /// Connected and presented states are returned as they are. Running triggers SPA_Reconnect
        /// and yields SHS_CONNECTED on success or SHS_INVALID on failure. Any other state is
        /// returned without a call.
        /// </summary>
        public SPA_HANDLE_STATE Reconnect()
        {
            SPA_HANDLE_STATE State = SPA_GetState(m_hSPA);
            switch (State)
            {
                case SPA_HANDLE_STATE.SHS_CONNECTED:    // 7
                case SPA_HANDLE_STATE.SHS_PRESENTED:    // 15
                    // Do nothing
                    return State;
                case SPA_HANDLE_STATE.SHS_RUNNING:      // 3
                    // Try to connect
                    if (SPA_Reconnect(m_hSPA) != S_OK)
                        return SPA_HANDLE_STATE.SHS_INVALID;
                    return SPA_HANDLE_STATE.SHS_CONNECTED;
                default:
                    // illegal request -- ignored
                    return State;
            }
        }

        /// <summary>
        /// The message is passed as a BSTR and freed right after the call, whatever the result.
        /// </summary>
        public bool ShowAlert(string strMessage)
        {
            IntPtr bstr = Marshal.StringToBSTR(strMessage);
            int result = SPA_ShowAlert(m_hSPA, bstr, 0, 0);
            Marshal.FreeBSTR(bstr);
            if (result != S_OK)
                return false;
            return true;
        }

        public bool HideAlert()
        {
            if (SPA_HideAlert(m_hSPA) != S_OK)
                return false;
            return true;
        }

        /// <summary>
        /// Returns false only for a bad layer, a missing file or a file that Bitmap cannot load.
        /// Later GDI failures are traced and it still returns true.
        /// </summary>
        public bool UploadImage(uint layer, string BmpFilePath)
        {
            if (layer != Layer0 && layer != Layer1)
                return false;

            if (!File.Exists(BmpFilePath))
                return false;

            Bitmap bmp = null;
            try
            {
                bmp = new System.Drawing.Bitmap(BmpFilePath);
            }
            catch
            {
                return false;
            }
            // GetHbitmap makes a separate GDI bitmap, so the managed Bitmap can be disposed at
            // once. That GDI handle is deleted below, after the copy.
            IntPtr src = bmp.GetHbitmap();
            bmp.Dispose();
            IntPtr srcMemDc = CreateCompatibleDC(IntPtr.Zero);
            SelectObject(srcMemDc, src);

            // The frame's bitmap handle is selected into its own memory DC so that BitBlt can
            // write into it directly.
            IntPtr dest = SPA_FM_GetHandle(m_hSPA, FrameOfLayer[layer]);
            IntPtr destMemDc = CreateCompatibleDC(IntPtr.Zero);
            SelectObject(destMemDc, dest);

            // Copy data from client buffer to SPA Frame bitmap
            if (!BitBlt(destMemDc, 0, 0, (int)FrameWidth, (int)FrameHeight, srcMemDc, 0, 0, SRCCOPY))
            {
                Trace.WriteLine("BitBlt failed.");
            }
            // The DCs are deleted before the source bitmap, so that bitmap is no longer selected
            // into a DC when DeleteObject runs.
            DeleteDC(srcMemDc);
            DeleteDC(destMemDc);

            // Release client buffer
            if (!DeleteObject(src))
            {
                Trace.WriteLine("DeleteObject failed.");
            }
            // Right and bottom are inclusive, so the full frame is 0,0 to 1023,1023. The copy
            // always covers 1024x1024 from the origin, whatever the image size.
            RECT r = new RECT(0, 0, (int)FrameWidth - 1, (int)FrameHeight - 1);
            SPA_FM_InvalidateRect(m_hSPA, FrameOfLayer[layer], ref r);

            return true;
        }

        /// <summary>
        /// The caller keeps ownership of srcBitmap. Only the GDI copy made by GetHbitmap is deleted
        /// here.
        /// </summary>
        public bool UploadImage(uint layer, Bitmap srcBitmap, int dstX, int dstY, int srcX, int srcY, int width, int height)
        {
            if (layer != Layer0 && layer != Layer1)
                return false;

            if (srcBitmap == null)
                return false;

            IntPtr src = srcBitmap.GetHbitmap();
            IntPtr srcMemDc = CreateCompatibleDC(IntPtr.Zero);
            SelectObject(srcMemDc, src);

            IntPtr dest = SPA_FM_GetHandle(m_hSPA, FrameOfLayer[layer]);
            IntPtr destMemDc = CreateCompatibleDC(IntPtr.Zero);
            SelectObject(destMemDc, dest);

            // Copy data from client buffer to SPA Frame bitmap
            if (!BitBlt(destMemDc, dstX, dstY, width, height, srcMemDc, srcX, srcY, SRCCOPY))
            {
                Trace.WriteLine("BitBlt failed.");
            }
            DeleteDC(srcMemDc);
            DeleteDC(destMemDc);

            // Release client buffer
            if (!DeleteObject(src))
            {
                Trace.WriteLine("DeleteObject failed.");
            }
            // Example: dstX 100, dstY 50, width 200 and height 40 give an invalidated RECT from
            // 100,50 to 299,89.
            RECT r = new RECT(dstX, dstY, dstX+width -1, dstY+height -1);
            SPA_FM_InvalidateRect(m_hSPA, FrameOfLayer[layer], ref r);

            return true;
        }

        /// <summary>
        /// Draws into the layer's frame through SPA, then invalidates the line's bounding box
        /// extended by the stroke width to the right and down.
        /// </summary>
        public bool DrawLine(uint layer, uint sx, uint sy,
            uint ex, uint ey, ushort color, uint width)
        {
            if (layer != Layer0 && layer != Layer1)
                return false;

            // Set drawing line information to SPA Frame bitmap
            if (SPA_FM_DrawLine(m_hSPA, FrameOfLayer[layer], sx, sy, ex, ey, color, width) != S_OK)
                return false;

            // Update
            RECT r = new RECT((int)Math.Min(sx, ex), (int)Math.Min(sy, ey), (int)(Math.Max(sx, ex) + width) - 1, (int)(Math.Max(sy, ey) + width) - 1);
            // Example: sx 10, sy 5, ex 4, ey 20 and width 3 give left 4, top 5, right 10+3-1 = 12
            // and bottom 20+3-1 = 22.
            SPA_FM_InvalidateRect(m_hSPA, FrameOfLayer[layer], ref r);

            return true;
        }

        /// <summary>
        /// Fills the whole frame with the colour. No invalidation is issued here.
        /// </summary>
        public bool ClearFrame(uint layer, ushort color)
        {
            if (layer != Layer0 && layer != Layer1)
                return false;

            if (SPA_FM_ClearFrame(m_hSPA, FrameOfLayer[layer], color) != S_OK)
                return false;

            return true;
        }

        /// <summary>
        /// The rectangle's values are cast to uint, so Left and Top must be non-negative to address
        /// the intended area.
        /// </summary>
        public bool ClearFrame(uint layer, ushort color, Rectangle rect)
        {
            if (layer != Layer0 && layer != Layer1)
                return false;

            if (SPA_FM_ClearFrameRect(m_hSPA, FrameOfLayer[layer],
                (uint)rect.Left, (uint)rect.Top, (uint)rect.Width, (uint)rect.Height, color) != S_OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both layers must be 0 or 1. It copies dest.Width by dest.Height pixels from point src of
        /// the source frame to dest in the destination frame.
        /// </summary>
        public bool CopyImage(uint dstLayer, Rectangle dest, uint srcLayer, Point src)
        {
            if ((dstLayer != Layer0 && dstLayer != Layer1) 
            || (srcLayer != Layer0 && srcLayer != Layer1))
            {
                return false;
            }

            if (SPA_FM_FrameBmpBlit(m_hSPA, FrameOfLayer[dstLayer],
                (uint)dest.Left, (uint)dest.Top, (uint)dest.Width, (uint)dest.Height,
                FrameOfLayer[srcLayer], (uint)src.X, (uint)src.Y) != S_OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pulls the full 1024x1024 frame back from SPA before reading its bitmap handle. The layer
        /// indexes FrameOfLayer directly, FileMode.Create replaces any existing file, and errors
        /// opening or writing the file throw instead of returning false.
        /// </summary>
        public bool SaveFrame(uint layer, string path)
        {
            // Copy data from SPA Frame to client
            if (SPA_FM_SyncFrame(m_hSPA, FrameOfLayer[layer], 0, 0, FrameWidth, FrameHeight) != S_OK)
                return false;

            IntPtr src = SPA_FM_GetHandle(m_hSPA, FrameOfLayer[layer]);
            // Written as a bitmap through a file stream, which opens the path as the other log
            // files are opened.
            using (System.Drawing.Bitmap src_bmp = System.Drawing.Image.FromHbitmap(src))
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                src_bmp.Save(fs, System.Drawing.Imaging.ImageFormat.Bmp);
            }

            return true;
        }

        // Create Component
        public bool CreateComponent(string ComponentType)
        {
            // If creation fails, it returns false without touching either list.
            uint ComponentId;

            IntPtr bstr = Marshal.StringToBSTR(ComponentType);
            int result = SPA_CM_Create(m_hSPA, bstr, ComponentLayer, out ComponentId);
            Marshal.FreeBSTR( bstr);

            if (result != S_OK)
                return false;

            // Adding the id and an empty rectangle together keeps the lists aligned. For example,
            // the third successful call puts its entry at index 2, which is the int id later
            // methods expect.
            m_nComponentId.Add(ComponentId);
            m_ComponentRect.Add(new Rectangle());

            return true;
        }

        /// <summary>
        /// ComponentId here is a list index, not the SPA id, and an index out of range throws from
        /// the list. The stored rectangle changes only after SPA accepts the position.
        /// </summary>
        public bool SetComponentPosition(int ComponentId, Rectangle rect)
        {
            if (SPA_CM_SetPosition(m_hSPA, m_nComponentId[ComponentId],
                (uint)rect.X, (uint)rect.Y, (uint)rect.Width, (uint)rect.Height) != S_OK)
            {
                return false;
            }
            m_ComponentRect[ComponentId] = rect;
            return true;
        }

        /// <summary>
        /// Takes a list index, as SetComponentPosition does. Both strings are passed as BSTRs and
        /// freed before the result is checked.
        /// </summary>
        public bool SetComponentAttribute(int ComponentId,string propName,string propValue)
        {
            IntPtr propnameptr = Marshal.StringToBSTR(propName);
            IntPtr propvalueptr = Marshal.StringToBSTR(propValue);
            int result = SPA_CM_SetTrait(m_hSPA, m_nComponentId[ComponentId], propnameptr, propvalueptr);
            Marshal.FreeBSTR(propnameptr);
            Marshal.FreeBSTR(propvalueptr);

            if (result != S_OK)
                return false;
            return true;
        }

        /// <summary>
        /// FrameOfLayer[Layer0] is 0, so this whites out the component's last accepted area on
        /// layer 0. A component that was never positioned has an empty rectangle, so the clear
        /// covers zero width and height.
        /// </summary>
        public bool ClearComponent(int ComponentId)
        {
            return ClearFrame(FrameOfLayer[Layer0], (ushort)Colors.White, m_ComponentRect[ComponentId]);
        }

        /// <summary>
        /// Maps an SPA component id back to its list index by linear search. It returns the first
        /// match, or -1 if the id is not tracked.
        /// </summary>
        public int GetComponentIndex(uint ComponentId)
        {
            for (int i = 0; i < m_nComponentId.Count; i++)
            {
                if (m_nComponentId[i] == ComponentId)
                {
                    return i;
                }
            }
            return -1;
        }
    }
    #endregion
}
