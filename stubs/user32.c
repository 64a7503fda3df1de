/* Stand-in for Windows' user32.dll, the display and window manager, with only the calls that
 * AlbeTix makes. The display is a table of the adapter's modes and a current mode held in memory;
 * window longs are kept for each window and index. Strings and structs come as Mono marshals them
 * on Linux: one-byte characters, fields mirrored from Krl_Struct.VELTEVIK_DEVMODE. */
#include <stdint.h>
#include <stdio.h>

#define ENUM_CURRENT_SETTINGS -1
#define CDS_TEST 2
#define DISP_CHANGE_SUCCESSFUL 0
#define DISP_CHANGE_BADMODE -2
#define DM_FIELDS 0x5C0080 /* bits per pixel, width, height, frequency, orientation */

typedef struct {
    char dmDeviceName[32];
    int16_t dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    int32_t dmFields;
    int32_t dmPositionX, dmPositionY;
    uint32_t dmDisplayOrientation, dmDisplayFixedOutput;
    int16_t dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    int16_t dmLogPixels, dmBitsPerPel;
    int32_t dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
    int32_t dmICMMethod, dmICMIntent, dmMediaType, dmDitherType;
    int32_t dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
} DEVMODE;

/* The adapter's modes in landscape: 32-bit, but 1600x1200 only at 16 bits per pixel. */
static const struct { int width, height, frequency, depth; } modes[] = {
    { 640, 480, 60, 32 }, { 640, 480, 75, 32 }, { 800, 600, 60, 32 }, { 800, 600, 75, 32 },
    { 1024, 768, 60, 32 }, { 1024, 768, 75, 32 }, { 1280, 1024, 60, 32 }, { 1600, 1200, 60, 16 },
};
#define MODE_COUNT (int)(sizeof modes / sizeof modes[0])

static struct { int width, height, frequency, depth; uint32_t orientation; } current = { 1024, 768, 60, 32, 0 };

static int portrait(uint32_t orientation)
{
    return orientation == 1 || orientation == 3;
}

static void fill(DEVMODE *dm, int width, int height, int frequency, int depth, uint32_t orientation)
{
    dm->dmFields = DM_FIELDS;
    dm->dmBitsPerPel = depth;
    dm->dmPelsWidth = width;
    dm->dmPelsHeight = height;
    dm->dmDisplayFrequency = frequency;
    dm->dmDisplayOrientation = orientation;
}

/* Lists the table's modes, their size swapped while the display is in portrait; -1 gives the
 * current mode. */
int EnumDisplaySettings(const char *deviceName, int modeNum, DEVMODE *dm)
{
    if (modeNum == ENUM_CURRENT_SETTINGS) {
        fill(dm, current.width, current.height, current.frequency, current.depth, current.orientation);
        return 1;
    }
    if (modeNum < 0 || modeNum >= MODE_COUNT)
        return 0;
    if (portrait(current.orientation))
        fill(dm, modes[modeNum].height, modes[modeNum].width, modes[modeNum].frequency, modes[modeNum].depth, current.orientation);
    else
        fill(dm, modes[modeNum].width, modes[modeNum].height, modes[modeNum].frequency, modes[modeNum].depth, current.orientation);
    return 1;
}

/* A mode the table holds (its size swapped in portrait) is accepted; without CDS_TEST it becomes
 * the current mode. */
int ChangeDisplaySettingsEx(const char *deviceName, DEVMODE *dm, void *hwnd, uint32_t flags, void *lParam)
{
    int width = portrait(dm->dmDisplayOrientation) ? dm->dmPelsHeight : dm->dmPelsWidth;
    int height = portrait(dm->dmDisplayOrientation) ? dm->dmPelsWidth : dm->dmPelsHeight;
    int i;
    for (i = 0; i < MODE_COUNT; i++)
        if (modes[i].width == width && modes[i].height == height && modes[i].frequency == dm->dmDisplayFrequency
            && dm->dmBitsPerPel == modes[i].depth)
            break;
    if (i == MODE_COUNT)
        return DISP_CHANGE_BADMODE;
    if (flags & CDS_TEST)
        return DISP_CHANGE_SUCCESSFUL;
    current.width = dm->dmPelsWidth;
    current.height = dm->dmPelsHeight;
    current.frequency = dm->dmDisplayFrequency;
    current.depth = dm->dmBitsPerPel;
    current.orientation = dm->dmDisplayOrientation;
    printf("user32: display mode %dx%d %d-bit %d Hz, orientation %u\n", current.width, current.height,
           current.depth, current.frequency, current.orientation);
    fflush(stdout);
    return DISP_CHANGE_SUCCESSFUL;
}

static struct { void *hwnd; int index; int32_t value; } longs[256];
static int long_count;

int32_t GetWindowLong(void *hwnd, int index)
{
    for (int i = 0; i < long_count; i++)
        if (longs[i].hwnd == hwnd && longs[i].index == index)
            return longs[i].value;
    return 0;
}

int32_t SetWindowLong(void *hwnd, int index, int32_t value)
{
    int i;
    for (i = 0; i < long_count; i++)
        if (longs[i].hwnd == hwnd && longs[i].index == index)
            break;
    if (i == long_count) {
        if (long_count == 256)
            return 0;
        long_count++;
        longs[i].hwnd = hwnd;
        longs[i].index = index;
        longs[i].value = 0;
    }
    int32_t previous = longs[i].value;
    longs[i].value = value;
    return previous;
}

int SetLayeredWindowAttributes(void *hwnd, int key, int alpha, int flags)
{
    return 1;
}

int SystemParametersInfo(uint32_t action, uint32_t param, void *pvParam, uint32_t winIni)
{
    return 1;
}
