/*
 * Stand-in for the host platform's native DLLs (orshr20.dll, orlib20.dll and
 * PerformanceMonitor.dll), which are not available here. It holds the three
 * functions that PerformanceWindow calls, and is built with gcc into the
 * libraries that Mono loads for those names (see HostDlls.targets).
 */
#include <stdio.h>
#include <stdlib.h>

/* The LCID of the host's last UI language: HOST_UILCID where it is set, else 1033. */
int GetUILCID(void)
{
    const char *lcid = getenv("HOST_UILCID");
    return (lcid != NULL && *lcid != '\0') ? atoi(lcid) : 1033;
}

/* Tells the host whether the window is running. */
int NotifyPerformanceWindowRunning(int running)
{
    printf("NotifyPerformanceWindowRunning(%d)\n", running);
    fflush(stdout);
    return 0;
}

/* Shows the host's help page for the given map id. */
void ClientDisplayHelpURL(unsigned int nMapid, int nCmd)
{
    printf("ClientDisplayHelpURL(%u, %d)\n", nMapid, nCmd);
    fflush(stdout);
}
