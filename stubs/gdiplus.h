/* The few libgdiplus functions the stand-ins use (libgdiplus ships no header here). */
#ifndef STUBS_GDIPLUS_H
#define STUBS_GDIPLUS_H
#include <stdint.h>

typedef void GpImage;
typedef void GpGraphics;
typedef void GpBrush;
typedef void GpPen;

#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A
#define UNIT_PIXEL 2
#define COMPOSITING_SOURCE_COPY 1

int GdipGetImageGraphicsContext(GpImage *image, GpGraphics **graphics);
int GdipDeleteGraphics(GpGraphics *graphics);
int GdipSetCompositingMode(GpGraphics *graphics, int mode);
int GdipDrawImageRectRectI(GpGraphics *graphics, GpImage *image, int dstx, int dsty, int dstwidth, int dstheight,
                           int srcx, int srcy, int srcwidth, int srcheight, int srcUnit,
                           const void *imageAttributes, void *callback, void *callbackData);
int GdipDisposeImage(GpImage *image);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, GpImage **bitmap);
int GdipCloneBitmapAreaI(int x, int y, int width, int height, int format, GpImage *src, GpImage **dst);
int GdipCreateSolidFill(uint32_t argb, GpBrush **brush);
int GdipFillRectangleI(GpGraphics *graphics, GpBrush *brush, int x, int y, int width, int height);
int GdipDeleteBrush(GpBrush *brush);
int GdipCreatePen1(uint32_t argb, float width, int unit, GpPen **pen);
int GdipDrawLineI(GpGraphics *graphics, GpPen *pen, int x1, int y1, int x2, int y2);
int GdipDeletePen(GpPen *pen);
int GdipSaveImageToFile(GpImage *image, const uint16_t *filename, const void *encoderClsid, const void *params);
int GdiplusStartup(uintptr_t *token, const void *input, void *output);

#endif
