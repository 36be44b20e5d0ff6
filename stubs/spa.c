/* Stand-in for the sub-LCD device library SPA.dll (mapped by <dllmap> in SLChrPad's App.config).
 * The device is not rebuilt: this keeps two 1024x1024 frames as libgdiplus bitmaps, shows an
 * 854x480 display, draws what it is asked to, and plays touches from a script file named by the
 * environment variable SPA_SCRIPT, one line a step:
 *   tap X Y                    a finger tap at screen pixel X,Y
 *   stroke X0 Y0 X1 Y1 ...     a drag through the points; inside an enabled inking component it
 *                              becomes that component's ink, elsewhere touch events
 *   wait MS                    a pause
 *   present                    the display is handed to the program again (after Close)
 *   save FILE.png              writes the visible 854x480 of frame 0 to a PNG
 *   # ...                      a comment
 * After SPA_Start has returned, its own thread sends CONNECTED and GET_DISPLAY, then the script,
 * one event at a time, holding no lock while it calls back. Alerts are written to stderr. */
#include <ctype.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include "gdiplus.h"

#define FRAMES 2
#define FRAME_W 1024
#define FRAME_H 1024
#define SCREEN_W 854
#define SCREEN_H 480
#define MAX_COMPONENTS 8
#define MAX_PENDING 8

#define EV_CONNECTED 0x00000001u
#define EV_GET_DISPLAY 0x00000003u
#define EV_LOST_DISPLAY 0x00000004u
#define EV_TOUCH_DOWN 0x02000000u
#define EV_TOUCH_UP 0x02000001u
#define EV_TOUCH_MOVE 0x02000002u
#define EV_COMPONENT 0x03000005u

enum { SHS_STOP = 1, SHS_RUNNING = 3, SHS_CONNECTED = 7, SHS_PRESENTED = 15 };
enum { STROKE_BEGIN = 1, STROKE_MOVE = 2, STROKE_FINISH = 3 };

typedef void (*spa_callback)(void *hdl, uint32_t ev, uint32_t p0, uint32_t p1);

#pragma pack(push, 2)
typedef struct {
    uint32_t biSize;
    int32_t biWidth, biHeight;
    int16_t biPlanes, biBitCount;
    uint32_t biCompression, biSizeImage;
    int32_t biXPelsPerMeter, biYPelsPerMeter;
    uint32_t biClrUsed, biClrImportant;
} BitmapInfoHeader;
#pragma pack(pop)

typedef struct {
    int used, enabled;
    int x, y, w, h;
    float width;
    uint32_t argb;
} Component;

typedef struct {
    spa_callback callback;
    volatile int state, running, start_returned;
    GpImage *frame[FRAMES];
    BitmapInfoHeader info[FRAMES];
    Component comp[MAX_COMPONENTS + 1]; /* index = component id, 1.. */
    uint32_t pending[MAX_PENDING];
    int npending, alert_shown;
    pthread_t thread;
    pthread_mutex_t lock;
} Spa;

static uint32_t argb_of_565(uint16_t c)
{
    uint32_t r = ((c >> 11) & 31) * 255 / 31, g = ((c >> 5) & 63) * 255 / 63, b = (c & 31) * 255 / 31;
    return 0xFF000000u | r << 16 | g << 8 | b;
}

/* BSTR: UTF-16 units up to a 0; written out as UTF-8. */
static void utf8_of_bstr(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    for (; s != NULL && *s != 0 && n + 4 < size; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            s++;
        }
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | c >> 6); out[n++] = (char)(0x80 | (c & 63)); }
        else if (c < 0x10000) { out[n++] = (char)(0xE0 | c >> 12); out[n++] = (char)(0x80 | ((c >> 6) & 63)); out[n++] = (char)(0x80 | (c & 63)); }
        else { out[n++] = (char)(0xF0 | c >> 18); out[n++] = (char)(0x80 | ((c >> 12) & 63)); out[n++] = (char)(0x80 | ((c >> 6) & 63)); out[n++] = (char)(0x80 | (c & 63)); }
    }
    out[n] = 0;
}

static int fill_rect(Spa *spa, uint32_t frame, int x, int y, int w, int h, uint32_t argb)
{
    GpGraphics *g;
    GpBrush *brush;
    int ok;
    if (frame >= FRAMES || GdipGetImageGraphicsContext(spa->frame[frame], &g) != 0)
        return 1;
    GdipSetCompositingMode(g, COMPOSITING_SOURCE_COPY);
    GdipCreateSolidFill(argb, &brush);
    ok = GdipFillRectangleI(g, brush, x, y, w, h) == 0;
    GdipDeleteBrush(brush);
    GdipDeleteGraphics(g);
    return ok ? 0 : 1;
}

static int draw_line(Spa *spa, uint32_t frame, int x0, int y0, int x1, int y1, uint32_t argb, float width)
{
    GpGraphics *g;
    GpPen *pen;
    int ok;
    if (frame >= FRAMES || GdipGetImageGraphicsContext(spa->frame[frame], &g) != 0)
        return 1;
    GdipCreatePen1(argb, width, UNIT_PIXEL, &pen);
    ok = GdipDrawLineI(g, pen, x0, y0, x1, y1) == 0;
    GdipDeletePen(pen);
    GdipDeleteGraphics(g);
    return ok ? 0 : 1;
}

/* ---- events: one at a time, from the device thread, with no lock held ---- */

static void send_event(Spa *spa, uint32_t ev, uint32_t p0, uint32_t p1)
{
    int i, n;
    uint32_t pending[MAX_PENDING];
    if (ev == EV_CONNECTED) spa->state = SHS_CONNECTED;
    if (ev == EV_GET_DISPLAY) spa->state = SHS_PRESENTED;
    if (ev == EV_LOST_DISPLAY) spa->state = SHS_CONNECTED;
    if (spa->callback != NULL)
        spa->callback(spa, ev, p0, p1);
    /* Events that calls made during the callback gave rise to (ReturnHomeMenu) follow it. */
    pthread_mutex_lock(&spa->lock);
    n = spa->npending;
    memcpy(pending, spa->pending, sizeof pending);
    spa->npending = 0;
    pthread_mutex_unlock(&spa->lock);
    for (i = 0; i < n; i++)
        send_event(spa, pending[i], 0, 0);
}

static uint32_t scale(int v, int origin, int size)
{
    long n = ((long)(v - origin) * 65536 + size - 1) / size;
    return n < 0 ? 0 : n > 65535 ? 65535 : (uint32_t)n;
}

static int component_at(Spa *spa, int x, int y)
{
    int id;
    for (id = 1; id <= MAX_COMPONENTS; id++) {
        Component *c = &spa->comp[id];
        if (c->used && c->enabled && x >= c->x && x < c->x + c->w && y >= c->y && y < c->y + c->h)
            return id;
    }
    return 0;
}

/* One finger gesture through the points, moved in steps of at most 4 pixels. */
static void gesture(Spa *spa, const int *pts, int n)
{
    int id = component_at(spa, pts[0], pts[1]);
    Component c = { 0 };
    int i, s, steps, px = pts[0], py = pts[1];
    if (id != 0) {
        c = spa->comp[id];
        send_event(spa, EV_COMPONENT, id | STROKE_BEGIN << 16, scale(px, c.x, c.w) | scale(py, c.y, c.h) << 16);
    } else {
        send_event(spa, EV_TOUCH_DOWN, 0, scale(px, 0, SCREEN_W) | scale(py, 0, SCREEN_H) << 16);
    }
    for (i = 1; i < n; i++) {
        int x0 = pts[2 * i - 2], y0 = pts[2 * i - 1], x1 = pts[2 * i], y1 = pts[2 * i + 1];
        steps = (int)ceil(hypot(x1 - x0, y1 - y0) / 4.0);
        for (s = 1; s <= steps; s++) {
            int x = x0 + (x1 - x0) * s / steps, y = y0 + (y1 - y0) * s / steps;
            if (id != 0) {
                pthread_mutex_lock(&spa->lock);
                draw_line(spa, 0, px, py, x, y, c.argb, c.width);
                pthread_mutex_unlock(&spa->lock);
                send_event(spa, EV_COMPONENT, id | STROKE_MOVE << 16, scale(x, c.x, c.w) | scale(y, c.y, c.h) << 16);
            } else {
                send_event(spa, EV_TOUCH_MOVE, 0, scale(x, 0, SCREEN_W) | scale(y, 0, SCREEN_H) << 16);
            }
            px = x;
            py = y;
        }
    }
    if (id != 0)
        send_event(spa, EV_COMPONENT, id | STROKE_FINISH << 16, scale(px, c.x, c.w) | scale(py, c.y, c.h) << 16);
    else
        send_event(spa, EV_TOUCH_UP, 0, scale(px, 0, SCREEN_W) | scale(py, 0, SCREEN_H) << 16);
}

static void save_screen(Spa *spa, const char *path)
{
    static const unsigned char png_clsid[16] = { 0x06, 0xF4, 0x7C, 0x55, 0x04, 0x1A, 0xD3, 0x11,
                                                 0x9A, 0x73, 0x00, 0x00, 0xF8, 0x1E, 0xF3, 0x2E };
    uint16_t wpath[1024];
    GpImage *shot = NULL;
    size_t i;
    for (i = 0; path[i] != 0 && i < 1023; i++)
        wpath[i] = (unsigned char)path[i];
    wpath[i] = 0;
    pthread_mutex_lock(&spa->lock);
    GdipCloneBitmapAreaI(0, 0, SCREEN_W, SCREEN_H, PIXEL_FORMAT_32BPP_ARGB, spa->frame[0], &shot);
    pthread_mutex_unlock(&spa->lock);
    if (shot == NULL || GdipSaveImageToFile(shot, wpath, png_clsid, NULL) != 0)
        fprintf(stderr, "SPA: save %s failed\n", path);
    if (shot != NULL)
        GdipDisposeImage(shot);
}

static void play_script(Spa *spa, const char *file)
{
    char line[4096], word[32], arg[1024];
    int pts[1024], n;
    FILE *f = fopen(file, "r");
    if (f == NULL) {
        fprintf(stderr, "SPA: no script %s\n", file);
        return;
    }
    while (spa->running && fgets(line, sizeof line, f) != NULL) {
        char *p = line;
        int used;
        if (sscanf(p, "%31s%n", word, &used) != 1 || word[0] == '#')
            continue;
        p += used;
        if (strcmp(word, "tap") == 0 || strcmp(word, "stroke") == 0) {
            for (n = 0; n < 1024 && sscanf(p, "%d%n", &pts[n], &used) == 1; n++)
                p += used;
            if (n >= 2)
                gesture(spa, pts, n / 2);
        } else if (strcmp(word, "wait") == 0 && sscanf(p, "%d", &n) == 1) {
            usleep((useconds_t)n * 1000);
        } else if (strcmp(word, "present") == 0) {
            send_event(spa, EV_GET_DISPLAY, 0, 0);
        } else if (strcmp(word, "save") == 0 && sscanf(p, "%1023s", arg) == 1) {
            save_screen(spa, arg);
        } else {
            fprintf(stderr, "SPA: unknown script line: %s", line);
        }
    }
    fclose(f);
}

static void *device_thread(void *arg)
{
    Spa *spa = arg;
    const char *script = getenv("SPA_SCRIPT");
    while (!spa->start_returned)
        usleep(10000);
    send_event(spa, EV_CONNECTED, 0, 0);
    send_event(spa, EV_GET_DISPLAY, 0, 0);
    if (script != NULL)
        play_script(spa, script);
    fprintf(stderr, "SPA: script done\n");
    return NULL;
}

/* ---- the library's functions ---- */

void *SPA_CreateInstance(void *user)
{
    uintptr_t token;
    int i;
    Spa *spa = calloc(1, sizeof(Spa));
    (void)user;
    GdiplusStartup(&token, (const uint32_t[4]){ 1, 0, 0, 0 }, NULL);
    pthread_mutex_init(&spa->lock, NULL);
    spa->state = SHS_STOP;
    for (i = 0; i < FRAMES; i++) {
        BitmapInfoHeader h = { sizeof(BitmapInfoHeader), FRAME_W, FRAME_H, 1, 32, 0, FRAME_W * FRAME_H * 4, 0, 0, 0, 0 };
        GdipCreateBitmapFromScan0(FRAME_W, FRAME_H, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &spa->frame[i]);
        spa->info[i] = h;
        fill_rect(spa, i, 0, 0, FRAME_W, FRAME_H, 0xFFFFFFFFu);
    }
    return spa;
}

void SPA_DeleteInstance(void *h)
{
    /* The device thread may still be inside a callback that the closing program will never
     * answer, so the instance is left for the process's exit to reclaim. */
    (void)h;
}

void SPA_EM_SetCallBack(void *h, spa_callback proc) { ((Spa *)h)->callback = proc; }
int SPA_GetState(void *h) { return ((Spa *)h)->state; }

int SPA_Start(void *h)
{
    Spa *spa = h;
    if (spa->running)
        return 1;
    spa->running = 1;
    spa->state = SHS_RUNNING;
    pthread_create(&spa->thread, NULL, device_thread, spa);
    pthread_detach(spa->thread);
    spa->start_returned = 1;
    return 0;
}

int SPA_Stop(void *h)
{
    Spa *spa = h;
    spa->running = 0;
    spa->state = SHS_STOP;
    return 0;
}

int SPA_Reconnect(void *h)
{
    return ((Spa *)h)->state == SHS_RUNNING ? 0 : 1;
}

int SPA_ML_ReturnHomeMenu(void *h)
{
    Spa *spa = h;
    fprintf(stderr, "SPA: ReturnHomeMenu\n");
    pthread_mutex_lock(&spa->lock);
    if (spa->npending < MAX_PENDING)
        spa->pending[spa->npending++] = EV_LOST_DISPLAY;
    pthread_mutex_unlock(&spa->lock);
    return 0;
}

int SPA_ShowAlert(void *h, const uint16_t *message, uint32_t r1, uint32_t r2)
{
    char text[2048];
    (void)r1;
    (void)r2;
    utf8_of_bstr(message, text, sizeof text);
    fprintf(stderr, "SPA: alert: %s\n", text);
    ((Spa *)h)->alert_shown = 1;
    return 0;
}

int SPA_HideAlert(void *h)
{
    Spa *spa = h;
    if (spa->alert_shown)
        fprintf(stderr, "SPA: alert hidden\n");
    spa->alert_shown = 0;
    return 0;
}

int SPA_FM_GetCount(void *h) { (void)h; return FRAMES; }
void *SPA_FM_GetInfo(void *h, uint32_t frame) { return frame < FRAMES ? &((Spa *)h)->info[frame] : NULL; }
void *SPA_FM_GetHandle(void *h, uint32_t frame) { return frame < FRAMES ? ((Spa *)h)->frame[frame] : NULL; }
int SPA_FM_InvalidateRect(void *h, uint32_t frame, const int *rect) { (void)h; (void)rect; return frame < FRAMES ? 0 : 1; }
int SPA_FM_SyncFrame(void *h, uint32_t frame, uint32_t x, uint32_t y, uint32_t w, uint32_t hh)
{
    (void)h; (void)x; (void)y; (void)w; (void)hh;
    return frame < FRAMES ? 0 : 1;
}

int SPA_FM_FrameBmpBlit(void *h, uint32_t dst, uint32_t dx, uint32_t dy, uint32_t w, uint32_t hh,
                        uint32_t src, uint32_t sx, uint32_t sy)
{
    Spa *spa = h;
    GpImage *area = NULL;
    GpGraphics *g;
    int ok = 0;
    if (dst >= FRAMES || src >= FRAMES)
        return 1;
    pthread_mutex_lock(&spa->lock);
    if (GdipCloneBitmapAreaI(sx, sy, w, hh, PIXEL_FORMAT_32BPP_ARGB, spa->frame[src], &area) == 0
        && GdipGetImageGraphicsContext(spa->frame[dst], &g) == 0) {
        GdipSetCompositingMode(g, COMPOSITING_SOURCE_COPY);
        ok = GdipDrawImageRectRectI(g, area, dx, dy, w, hh, 0, 0, w, hh, UNIT_PIXEL, NULL, NULL, NULL) == 0;
        GdipDeleteGraphics(g);
    }
    if (area != NULL)
        GdipDisposeImage(area);
    pthread_mutex_unlock(&spa->lock);
    return ok ? 0 : 1;
}

int SPA_FM_DrawLine(void *h, uint32_t frame, uint32_t x0, uint32_t y0, uint32_t x1, uint32_t y1,
                    uint16_t color, uint32_t width)
{
    Spa *spa = h;
    int r;
    pthread_mutex_lock(&spa->lock);
    r = draw_line(spa, frame, x0, y0, x1, y1, argb_of_565(color), (float)width);
    pthread_mutex_unlock(&spa->lock);
    return r;
}

int SPA_FM_ClearFrame(void *h, uint32_t frame, uint16_t color)
{
    Spa *spa = h;
    int r;
    pthread_mutex_lock(&spa->lock);
    r = fill_rect(spa, frame, 0, 0, FRAME_W, FRAME_H, argb_of_565(color));
    pthread_mutex_unlock(&spa->lock);
    return r;
}

int SPA_FM_ClearFrameRect(void *h, uint32_t frame, uint32_t x, uint32_t y, uint32_t w, uint32_t hh, uint16_t color)
{
    Spa *spa = h;
    int r;
    pthread_mutex_lock(&spa->lock);
    r = fill_rect(spa, frame, x, y, w, hh, argb_of_565(color));
    pthread_mutex_unlock(&spa->lock);
    return r;
}

int SPA_DM_ChangeActiveFrame(void *h, uint32_t layer, uint8_t alpha, int transparent, uint32_t frame,
                             uint32_t ox, uint32_t oy)
{
    (void)h; (void)alpha; (void)transparent; (void)ox; (void)oy;
    return layer < FRAMES && frame < FRAMES ? 0 : 1;
}

int SPA_DM_GetDisplayMode(void *h, uint32_t *w, uint32_t *hh)
{
    (void)h;
    *w = SCREEN_W;
    *hh = SCREEN_H;
    return 0;
}

int SPA_DM_SetDisplayMode(void *h, uint32_t w, uint32_t hh)
{
    (void)h;
    return w == SCREEN_W && hh == SCREEN_H ? 0 : 1;
}

int SPA_CM_Create(void *h, const uint16_t *type, uint32_t layer, uint32_t *id)
{
    Spa *spa = h;
    char name[64];
    int i;
    (void)layer;
    utf8_of_bstr(type, name, sizeof name);
    if (strcmp(name, "inking") != 0)
        return 1;
    for (i = 1; i <= MAX_COMPONENTS; i++) {
        if (!spa->comp[i].used) {
            Component c = { 1, 1, 0, 0, 0, 0, 1.0f, 0xFF000000u };
            spa->comp[i] = c;
            *id = (uint32_t)i;
            return 0;
        }
    }
    return 1;
}

int SPA_CM_Destroy(void *h, uint32_t id)
{
    if (id < 1 || id > MAX_COMPONENTS)
        return 1;
    ((Spa *)h)->comp[id].used = 0;
    return 0;
}

int SPA_CM_SetPosition(void *h, uint32_t id, uint32_t x, uint32_t y, uint32_t w, uint32_t hh)
{
    Component *c;
    if (id < 1 || id > MAX_COMPONENTS || !((Spa *)h)->comp[id].used)
        return 1;
    c = &((Spa *)h)->comp[id];
    c->x = x;
    c->y = y;
    c->w = w;
    c->h = hh;
    return 0;
}

int SPA_CM_SetTrait(void *h, uint32_t id, const uint16_t *name, const uint16_t *value)
{
    char n[64], v[64];
    Component *c;
    if (id < 1 || id > MAX_COMPONENTS || !((Spa *)h)->comp[id].used)
        return 1;
    c = &((Spa *)h)->comp[id];
    utf8_of_bstr(name, n, sizeof n);
    utf8_of_bstr(value, v, sizeof v);
    if (strcasecmp(n, "stroke") == 0)
        c->width = (float)atof(v);
    else if (strcasecmp(n, "color") == 0 && v[0] == '#')
        c->argb = 0xFF000000u | (uint32_t)strtoul(v + 1, NULL, 16);
    else if (strcasecmp(n, "enabled") == 0)
        c->enabled = strcasecmp(v, "true") == 0;
    else
        return 1;
    return 0;
}
