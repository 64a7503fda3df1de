/* Stand-in for Windows' dwmapi.dll: desktop composition is a flag held in memory, on at first;
 * each change is printed. */
#include <stdint.h>
#include <stdio.h>

static int enabled = 1;

intptr_t DwmIsCompositionEnabled(int *pfEnabled)
{
    *pfEnabled = enabled;
    return 0;
}

intptr_t DwmEnableComposition(int enable)
{
    if ((enable != 0) != enabled) {
        enabled = enable != 0;
        printf("dwmapi: composition %s\n", enabled ? "on" : "off");
        fflush(stdout);
    }
    return 0;
}
