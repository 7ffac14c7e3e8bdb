/*
 * Stand-in for the Windows shell32 function SHGetFileInfo on Linux, where Mono has no shell32.
 * Built into libshell32.so beside the assemblies by win32.targets, only off Windows.
 *
 * With SHGFI_ICON it gives a blank icon (16x16 with SHGFI_SMALLICON, else 32x32) for an existing
 * file. On Mono an icon handle is a libgdiplus bitmap, so the icon is made with
 * GdipCreateBitmapFromScan0 from libgdiplus.so.0 (already loaded by System.Drawing), and
 * Icon.FromHandle accepts it. The path is UTF-8 (the declaration's CharSet.Ansi); backslashes
 * are taken as '/'. SHFILEINFO (Win32 layout) is cleared and hIcon, its first field, is set.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define SHGFI_ICON 0x100
#define SHGFI_SMALLICON 0x1
#define PixelFormat32bppARGB 0x26200A

typedef int (*CreateBitmapFromScan0)(int width, int height, int stride, int format,
                                     unsigned char *scan0, void **bitmap);

uintptr_t SHGetFileInfoA(const char *path, uint32_t attributes, void *info, uint32_t size,
                         uint32_t flags)
{
    static CreateBitmapFromScan0 create = NULL;
    char *p, *c;
    int exists, side = (flags & SHGFI_SMALLICON) ? 16 : 32;
    void *bitmap = NULL;

    (void)attributes;
    if (path == NULL || info == NULL || size < sizeof(void *)) return 0;
    p = strdup(path);
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    exists = access(p, F_OK) == 0;
    free(p);
    if (!exists) return 0;

    memset(info, 0, size);
    if (!(flags & SHGFI_ICON)) return 1;
    if (create == NULL) {
        void *gdiplus = dlopen("libgdiplus.so.0", RTLD_NOW);
        if (gdiplus != NULL) create = (CreateBitmapFromScan0)dlsym(gdiplus, "GdipCreateBitmapFromScan0");
        if (create == NULL) return 0;
    }
    if (create(side, side, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0) return 0;
    *(void **)info = bitmap;
    return 1;
}

uintptr_t SHGetFileInfo(const char *path, uint32_t attributes, void *info, uint32_t size,
                        uint32_t flags)
{
    return SHGetFileInfoA(path, attributes, info, size, flags);
}
