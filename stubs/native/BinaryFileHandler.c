/*
 * Stand-in for BinaryFileHandler.dll, the reader of legacy .thp therapy files. Their format is not
 * known here, so the stand-in answers that it cannot read the file (non-zero), which the program
 * already handles: LoadThpFile fails, and nothing is loaded to be read by the other two.
 * Every export that ThopEasyPlus.BinaryFileHandlerWrapper imports, with its signature, cdecl.
 * Build (32-bit Windows DLL): see README.md.
 */
#define CANNOT_READ 1

#define EXPORT __declspec(dllexport)

EXPORT int __cdecl LoadThpFile(const char *filePath)
{
    return CANNOT_READ;
}

EXPORT int __cdecl GetTherapyData(char *time, int *male, char *info, char *surname, char *forename,
                                  char *birthday, char *serialNbr, char *therapyNbr, int *numberOfLogEntries)
{
    return CANNOT_READ;
}

EXPORT int __cdecl GetTherapyLogData(int index, unsigned int *simulation, double *timestamp, float *flowAverage,
                                     float *negativePressure, float *negativePressureSet)
{
    return CANNOT_READ;
}
