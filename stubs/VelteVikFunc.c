/* Stand-in for VelteVikFunc.dll, the adapter's driver library (the device is not here). It reports
 * one adapter with its driver key, or none (chip ID 0) when VELTEVIK_NO_ADAPTER is set; it holds no
 * language files. Fields mirror Krl_Struct._SISESC_GETINFO_OUT_NT as Mono marshals it on Linux. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    uint32_t dwChipID, dwRevID, dwRAMType;
    char szSWKey[100];
    uint32_t dwVBChipType;
    uint8_t bVBIOSVer[4], bVBIOSOEMString[20], bVBIOSOEMVendor[50], bVBIOSOEMProduct[20];
    uint8_t bVBIOSOEMProductRevision[10], bVB2DevID, bVB2RevID;
    uint32_t dwMCLK, dwECLK;
    uint16_t wDRAMMode;
    uint8_t bVB1DevID, bVB1RevID;
    uint32_t dwInternalChipID, dwSupportedDevices;
} GETINFO_OUT;

void VelteVikEscGetInfo(GETINFO_OUT *info, const char *deviceName)
{
    memset(info, 0, sizeof *info);
    const char *none = getenv("VELTEVIK_NO_ADAPTER");
    if (none && *none)
        return;
    info->dwChipID = 0x0330;
    strcpy(info->szSWKey, "{6F1E2D3C-4B5A-4978-8695-A4B3C2D1E0F9}\\0000");
}

/* No language file is here, so every lookup fails and the callers keep their English text. */
int GetLngString(const char *section, const char *id, const char *langFilePath, char *content)
{
    return 0;
}

int VelteVikEscMisc(unsigned short subFunc, short op)
{
    printf("VelteVikFunc: VelteVikEscMisc(%u, %d)\n", subFunc, op);
    fflush(stdout);
    return 0;
}
