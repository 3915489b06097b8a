/*
 * Stand-in for ComLibSingleton.dll, the library that talks to the drainage pump. The pump is a
 * device this machine does not have, so the stand-in answers that no pump is connected: the start
 * functions post WM_NO_PUMP_FOUND to the window they are given, GetInfo and GetProgress answer
 * NoDevice, and the set-up functions, which need no pump, answer ok.
 * Every export that ThopEasyPlus.ComLibWrapper imports, with its signature, cdecl.
 * Build (32-bit Windows DLL): see README.md.
 */
#include <windows.h>

#define WM_NO_PUMP_FOUND (WM_USER + 101) /* ComLibMessages.WM_NO_PUMP_FOUND */
#define COM_OK 0                         /* ComState.Ok */
#define COM_NO_DEVICE 2                  /* ComState.NoDevice */

#define EXPORT __declspec(dllexport)

EXPORT int __cdecl Initialize(void)
{
    return COM_OK;
}

EXPORT int __cdecl CancelCom(void)
{
    return COM_OK;
}

EXPORT int __cdecl InitializeLogger(const char *configFile)
{
    return COM_OK;
}

EXPORT int __cdecl SetLoggerPath(const char *loggerPath)
{
    return COM_OK;
}

EXPORT int __cdecl StartInfoThread(HWND windowHandle, const char *device)
{
    PostMessageA(windowHandle, WM_NO_PUMP_FOUND, 0, 0);
    return COM_OK;
}

EXPORT int __cdecl StartLogThread(HWND windowHandle, const char *deviceName, const char *appName, const char *path)
{
    PostMessageA(windowHandle, WM_NO_PUMP_FOUND, 0, 0);
    return COM_OK;
}

EXPORT int __cdecl StartPurgeThread(HWND windowHandle, const char *deviceName)
{
    PostMessageA(windowHandle, WM_NO_PUMP_FOUND, 0, 0);
    return COM_OK;
}

EXPORT int __cdecl GetProgress(unsigned int *current, unsigned int *total)
{
    *current = 0;
    *total = 0;
    return COM_NO_DEVICE;
}

/* dataBlock: the 63-byte PumpInfoHeader; left as it is, as no pump sent one. */
EXPORT int __cdecl GetInfo(unsigned char *dataBlock)
{
    return COM_NO_DEVICE;
}
