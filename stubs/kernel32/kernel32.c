/*
 * Stand-in for kernel32.dll's GetModuleFileName, which Mono on Linux does not offer. Mapped in by
 * Leap.Timesheet.Common.dll.config. Only the call the library makes is served: the path of the
 * running program's main assembly, asked for through the Mono runtime that hosts this library.
 */
#include <string.h>

typedef struct _MonoAssembly MonoAssembly;
typedef struct _MonoImage MonoImage;

extern MonoAssembly *mono_assembly_get_main(void);
extern MonoImage *mono_assembly_get_image(MonoAssembly *assembly);
extern const char *mono_image_get_filename(MonoImage *image);

int GetModuleFileName(void *module, char *buffer, int length)
{
    MonoAssembly *assembly = mono_assembly_get_main();
    const char *path;

    if (assembly == NULL || length <= 0)
        return 0;
    path = mono_image_get_filename(mono_assembly_get_image(assembly));
    strncpy(buffer, path, length - 1);
    buffer[length - 1] = '\0';
    return (int)strlen(buffer);
}
