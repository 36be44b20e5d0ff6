/* Stand-in for Windows user32.dll under Mono on Linux (mapped by <dllmap> in each program's
 * App.config, os="!windows"). Only the functions the programs import. There are no windows of
 * other programs here: FindWindow finds none, PostMessage, SetForegroundWindow and SystemParametersInfo report what
 * they were asked on stderr, SendInput writes the characters it types to stdout. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define MAX_MESSAGES 64
static char *message_names[MAX_MESSAGES];
static int message_count;

/* One stable id per name, in the range Windows uses for registered messages. */
int RegisterWindowMessage(const char *name)
{
    int i;
    if (name == NULL)
        return 0;
    for (i = 0; i < message_count; i++)
        if (strcmp(message_names[i], name) == 0)
            return 0xC000 + i;
    if (message_count == MAX_MESSAGES)
        return 0;
    message_names[message_count] = strdup(name);
    return 0xC000 + message_count++;
}

void *FindWindow(const char *class_name, const char *window_name)
{
    (void)class_name;
    (void)window_name;
    return NULL;
}

int PostMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    fprintf(stderr, "user32: PostMessage(%p, 0x%X, %ld, %ld)\n", hwnd, (unsigned)msg, (long)wparam, (long)lparam);
    return hwnd != NULL;
}

/* No window of another program exists here: none is minimised, restored or brought forward. */
int IsIconic(void *hwnd)
{
    (void)hwnd;
    return 0;
}

int ShowWindowAsync(void *hwnd, int cmd)
{
    (void)hwnd;
    (void)cmd;
    return 0;
}

int SetForegroundWindow(void *hwnd)
{
    fprintf(stderr, "user32: SetForegroundWindow(%p)\n", hwnd);
    return hwnd != NULL;
}

int SystemParametersInfo(int action, int param, const char *pvparam, int winini)
{
    fprintf(stderr, "user32: SystemParametersInfo(%d, %d, %s, %d)\n", action, param, pvparam ? pvparam : "NULL", winini);
    return 1;
}

/* The INPUT structure of SendInput, as Windows lays it out. */
typedef struct {
    uint32_t type;
    union {
        struct { int32_t dx, dy; uint32_t mouseData, dwFlags, time; uintptr_t extra; } mi;
        struct { uint16_t wVk, wScan; uint32_t dwFlags, time; uintptr_t extra; } ki;
    } u;
} INPUT;

#define INPUT_KEYBOARD 1
#define KEYEVENTF_KEYUP 0x0002
#define KEYEVENTF_UNICODE 0x0004

/* Writes the characters typed with KEYEVENTF_UNICODE to stdout, as UTF-8: that is the text the
 * foreground application would receive. */
unsigned SendInput(unsigned count, const INPUT *inputs, int size)
{
    static uint16_t high;
    unsigned i;
    for (i = 0; i < count; i++) {
        const INPUT *in = (const INPUT *)((const char *)inputs + (size_t)i * size);
        uint32_t c = in->u.ki.wScan;
        if (in->type != INPUT_KEYBOARD || !(in->u.ki.dwFlags & KEYEVENTF_UNICODE) || (in->u.ki.dwFlags & KEYEVENTF_KEYUP))
            continue;
        if (c >= 0xD800 && c < 0xDC00) {
            high = (uint16_t)c;
            continue;
        }
        if (c >= 0xDC00 && c < 0xE000 && high != 0)
            c = 0x10000 + ((uint32_t)(high - 0xD800) << 10) + (c - 0xDC00);
        high = 0;
        if (c < 0x80) putchar((int)c);
        else if (c < 0x800) { putchar(0xC0 | c >> 6); putchar(0x80 | (c & 63)); }
        else if (c < 0x10000) { putchar(0xE0 | c >> 12); putchar(0x80 | ((c >> 6) & 63)); putchar(0x80 | (c & 63)); }
        else { putchar(0xF0 | c >> 18); putchar(0x80 | ((c >> 12) & 63)); putchar(0x80 | ((c >> 6) & 63)); putchar(0x80 | (c & 63)); }
    }
    fflush(stdout);
    return count;
}
