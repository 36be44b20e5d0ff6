/* Stand-in for Windows kernel32.dll's module functions under Mono on Linux (mapped by <dllmap>
 * in SubLcdUtility's App.config): LoadLibrary/GetProcAddress/FreeLibrary over dlopen/dlsym/
 * dlclose. The utility declares the module handle as an int, so handles are small numbers
 * (a table index + 1), not pointers. Backslashes in a path are read as folder separators. */
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

#define MAX_MODULES 32
static void *modules[MAX_MODULES];

int LoadLibrary(const char *path)
{
    char name[4096];
    int i;
    void *handle;
    if (path == NULL || strlen(path) >= sizeof name)
        return 0;
    strcpy(name, path);
    for (i = 0; name[i] != 0; i++)
        if (name[i] == '\\')
            name[i] = '/';
    handle = dlopen(name, RTLD_NOW);
    if (handle == NULL) {
        fprintf(stderr, "kernel32: LoadLibrary(%s): %s\n", name, dlerror());
        return 0;
    }
    for (i = 0; i < MAX_MODULES; i++) {
        if (modules[i] == NULL) {
            modules[i] = handle;
            return i + 1;
        }
    }
    dlclose(handle);
    return 0;
}

void *GetProcAddress(int module, const char *name)
{
    if (module < 1 || module > MAX_MODULES || modules[module - 1] == NULL)
        return NULL;
    return dlsym(modules[module - 1], name);
}

int FreeLibrary(int module)
{
    if (module < 1 || module > MAX_MODULES || modules[module - 1] == NULL)
        return 0;
    dlclose(modules[module - 1]);
    modules[module - 1] = NULL;
    return 1;
}
