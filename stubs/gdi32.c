/* Stand-in for Windows gdi32.dll under Mono on Linux (mapped by <dllmap> in SLChrPad's App.config).
 * On Mono, Bitmap.GetHbitmap() hands out a libgdiplus bitmap and Image.FromHbitmap takes one, so
 * a "DC" here only remembers the bitmap selected into it, BitBlt copies between those bitmaps
 * with libgdiplus and DeleteObject disposes a bitmap. */
#include <stdlib.h>
#include "gdiplus.h"

typedef struct { GpImage *bitmap; } DC;

void *CreateCompatibleDC(void *hdc)
{
    (void)hdc;
    return calloc(1, sizeof(DC));
}

int DeleteDC(void *hdc)
{
    free(hdc);
    return hdc != NULL;
}

void *SelectObject(void *hdc, void *obj)
{
    DC *dc = hdc;
    void *old;
    if (dc == NULL)
        return NULL;
    old = dc->bitmap;
    dc->bitmap = obj;
    return old;
}

int DeleteObject(void *obj)
{
    return obj != NULL && GdipDisposeImage(obj) == 0;
}

/* Only SRCCOPY is used: the source rectangle replaces the destination's pixels. */
int BitBlt(void *hdcDest, int x, int y, int w, int h, void *hdcSrc, int sx, int sy, uint32_t rop)
{
    DC *dst = hdcDest, *src = hdcSrc;
    GpGraphics *g;
    int ok;
    (void)rop;
    if (dst == NULL || src == NULL || dst->bitmap == NULL || src->bitmap == NULL)
        return 0;
    if (GdipGetImageGraphicsContext(dst->bitmap, &g) != 0)
        return 0;
    GdipSetCompositingMode(g, COMPOSITING_SOURCE_COPY);
    ok = GdipDrawImageRectRectI(g, src->bitmap, x, y, w, h, sx, sy, w, h, UNIT_PIXEL, NULL, NULL, NULL) == 0;
    GdipDeleteGraphics(g);
    return ok;
}
