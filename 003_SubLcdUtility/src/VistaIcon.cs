/*
 * Produces a Bitmap for a file through the shell. The name is parsed into a shell item, and the
 * item's image factory renders it at the requested size. A result that is more than three quarters
 * transparent is replaced by a 48 by 48 rendering.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace SubLcdUtility
{
    public static class VistaIcon
    {
        public static Bitmap GenerateThumbnail(string filename, int X,  int Y)
        {
            IShellItem _IShellItem = null;
            IntPtr phBmp = IntPtr.Zero;
            //IShellItem
            Guid shellitem_guid = new Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe");
            // This call sits before the try, so the finally block releases only an item this call
            // produced.
            UnsafeNativeMethods.SHCreateItemFromParsingName(filename, IntPtr.Zero, shellitem_guid, out _IShellItem);
            try
            {
                ((IShellItemImageFactory)_IShellItem).GetImage(new SIZE(X, Y), SIIGBF.SIIGBF_RESIZETOFIT, out phBmp);

                Bitmap icon = Bitmap.FromHbitmap(phBmp);
                icon.MakeTransparent();
                // For example, a 32x32 result has 1024 pixels, so more than 768 transparent ones
                // trigger the second request.
                if (CountTransparentPixel(icon) > icon.Width * icon.Height * 0.75)
                {
                    icon.Dispose();
                    // FromHbitmap leaves the GDI bitmap with the caller, so each handle is freed
                    // with DeleteObject once copied.
                    UnsafeNativeMethods.DeleteObject(phBmp);
                    ((IShellItemImageFactory)_IShellItem).GetImage(new SIZE(48, 48), SIIGBF.SIIGBF_RESIZETOFIT, out phBmp);
                    icon = Bitmap.FromHbitmap(phBmp);
                    icon.MakeTransparent();
                }
                UnsafeNativeMethods.DeleteObject(phBmp);

                return icon;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_IShellItem);
            }
        }
        private static int CountTransparentPixel(Bitmap bmpsource)
        {
            int transcount = 0;
            for (int x = 0; x < bmpsource.Width; x++)
            {
                for (int y = 0; y < bmpsource.Height; y++)
                {
                    Color getColor = bmpsource.GetPixel(x, y);
                    // Only pixels equal to fully transparent black are counted.
                    if (getColor == Color.FromArgb(0x0, 0, 0, 0))
                    {
                        transcount++;
                    }
                }
            }
            return transcount;
        }
    }
}
