/* Stand-in for Windows' kernel32.dll, with only the calls that the two programs make. Built as
 * libKernel32.so (Setup) and libkernel32.so (AlbeTix). */
#include <stdlib.h>

/* The language ID comes from VELTEVIK_LANGID in hex, by default 0409 (English, United States). */
unsigned short GetSystemDefaultLangID(void)
{
    const char *id = getenv("VELTEVIK_LANGID");
    return id && *id ? (unsigned short)strtoul(id, NULL, 16) : 0x0409;
}

/* This is no 32-bit process on a 64-bit Windows. */
int IsWow64Process(void *process, int *wow64)
{
    *wow64 = 0;
    return 1;
}
