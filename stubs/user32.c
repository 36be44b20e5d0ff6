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
