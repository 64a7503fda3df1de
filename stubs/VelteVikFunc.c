/* Stand-in for VelteVikFunc.dll, the adapter's driver library (the device is not here). It reports
 * one adapter with its driver key, or none (chip ID 0) when VELTEVIK_NO_ADAPTER is set, and looks
 * labels up in the language files beside the program. Fields mirror Krl_Struct._SISESC_GETINFO_OUT_NT as Mono marshals it on Linux. */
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

/* Reads langFilePath/Language/XXXX.lng, XXXX being VELTEVIK_LANGID (hex, default 0409); its lines
 * are "[section]" and "id=text". The text fills content, the caller's 256-character buffer; no
 * file, section or id answers false. */
int GetLngString(const char *section, const char *id, const char *langFilePath, char *content)
{
    const char *env = getenv("VELTEVIK_LANGID");
    unsigned langId = env && *env ? (unsigned)strtoul(env, NULL, 16) : 0x0409;
    char path[1024], line[512];
    snprintf(path, sizeof path, "%s/Language/%04X.lng", langFilePath, langId);
    FILE *file = fopen(path, "r");
    if (!file)
        return 0;
    size_t sectionLength = strlen(section), idLength = strlen(id);
    int inSection = 0, found = 0;
    while (!found && fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[')
            inSection = strncmp(line + 1, section, sectionLength) == 0 && line[sectionLength + 1] == ']';
        else if (inSection && strncmp(line, id, idLength) == 0 && line[idLength] == '=') {
            snprintf(content, 256, "%s", line + idLength + 1);
            found = 1;
        }
    }
    fclose(file);
    return found;
}

int VelteVikEscMisc(unsigned short subFunc, short op)
{
    printf("VelteVikFunc: VelteVikEscMisc(%u, %d)\n", subFunc, op);
    fflush(stdout);
    return 0;
}
