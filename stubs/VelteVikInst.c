/* Stand-in for VelteVikInst.dll, the driver's installer library (the device and its driver are not
 * here). It installs nothing: it records what is installed, the driver and the utilities, in the
 * file VelteVikInst.state in the folder that VELTEVIK_INST_DIR names (default: the current folder),
 * and prints one line on stderr for each call that changes it. */
#include <stdio.h>
#include <stdlib.h>

/* Windows' ERROR_UNKNOWN_PRODUCT: removing what is not installed. */
#define ERROR_NOT_INSTALLED 1605

static const char *state_file(void)
{
    static char path[4096];
    const char *dir = getenv("VELTEVIK_INST_DIR");
    snprintf(path, sizeof path, "%s/VelteVikInst.state", dir && *dir ? dir : ".");
    return path;
}

static void load(int *driver, int *utilities)
{
    FILE *f = fopen(state_file(), "r");
    *driver = *utilities = 0;
    if (f) {
        if (fscanf(f, "%d %d", driver, utilities) != 2)
            *driver = *utilities = 0;
        fclose(f);
    }
}

static void save(int driver, int utilities, const char *what)
{
    FILE *f = fopen(state_file(), "w");
    if (f) {
        fprintf(f, "%d %d\n", driver, utilities);
        fclose(f);
    }
    fprintf(stderr, "VelteVikInst: %s\n", what);
}

int Install(void)
{
    save(1, 1, "driver and utilities installed");
    return 0;
}

int Uninstall(void)
{
    int driver, utilities;
    load(&driver, &utilities);
    if (!driver)
        return ERROR_NOT_INSTALLED;
    save(0, 0, "driver and utilities removed");
    return 0;
}

int InstallUtilities(void)
{
    int driver, utilities;
    load(&driver, &utilities);
    save(driver, 1, "utilities installed");
    return 0;
}

int UninstallUtilities(void)
{
    int driver, utilities;
    load(&driver, &utilities);
    if (!utilities)
        return ERROR_NOT_INSTALLED;
    save(driver, 0, "utilities removed");
    return 0;
}

int DetectPreVersion(void)
{
    int driver, utilities;
    load(&driver, &utilities);
    return driver;
}

/* No unsigned-driver warning window exists here. */
int FindUnsignWindow(void)
{
    return 0;
}

void RebootSystem(void)
{
    printf("VelteVikInst: a restart was asked for\n");
    fflush(stdout);
}
