// *********************************************************************
//
// Stand-in for the two Windows API calls that Utils.cs makes, so that
// FInfo runs under Mono off Windows: shell32.dll SHGetFileInfo (type
// name only) and kernel32.dll GetShortPathName. FInfo.csproj builds it
// with gcc as libwinapi.so; the <dllmap> entries in App.config join it
// to the DllImports.
//
// *********************************************************************

#include <ctype.h>
#include <stdint.h>
#include <string.h>
#include <sys/stat.h>

#define SHGFI_TYPENAME 0x000000400

// SHFILEINFO as Windows lays it out
typedef struct
{
    intptr_t hIcon;
    int32_t iIcon;
    uint32_t dwAttributes;
    char szDisplayName[260];
    char szTypeName[80];
} SHFILEINFO;

// Linux keeps no registry of file types: answer as Windows does for a
// type that is not registered, "<EXTENSION> File", or "File"
intptr_t SHGetFileInfo(const char *pszPath, uint32_t dwFileAttributes, SHFILEINFO *psfi, uint32_t cbSizeFileInfo, uint32_t uFlags)
{
    struct stat st;
    if (stat(pszPath, &st) != 0)
        return 0;
    if (uFlags & SHGFI_TYPENAME)
    {
        const char *sName = strrchr(pszPath, '/');
        const char *sExt = strrchr(sName ? sName : pszPath, '.');
        if (sExt == NULL)
            strcpy(psfi->szTypeName, "File");
        else
        {
            size_t i;
            for (i = 0; (sExt[i + 1] != '\0') && (i + sizeof(" File") < sizeof(psfi->szTypeName)); i++)
                psfi->szTypeName[i] = toupper((unsigned char)sExt[i + 1]);
            strcpy(psfi->szTypeName + i, " File");
        }
    }
    return 1;
}

// True if the path component of length iLen fits 8.3
static int IsShortName(const char *sName, size_t iLen)
{
    size_t i, iDot = iLen;
    for (i = 0; i < iLen; i++)
        if (sName[i] == ' ')
            return 0;
        else if (sName[i] == '.')
        {
            if (iDot != iLen)
                return 0;
            iDot = i;
        }
    return (iDot >= 1) && (iDot <= 8) && (iLen - iDot <= 4) && (iLen - iDot != 1);
}

// Appends the 8.3 alias of the path component: first six letters of the
// name, "~1", and the first three of the extension
static void AppendAlias(char *sShort, const char *sName, size_t iLen)
{
    size_t i, iDot = iLen, iOut = strlen(sShort), iCount = 0;
    for (i = 1; i < iLen; i++)
        if (sName[i] == '.')
            iDot = i;
    for (i = 0; (i < iDot) && (iCount < 6); i++)
        if ((sName[i] != ' ') && (sName[i] != '.'))
        {
            sShort[iOut++] = toupper((unsigned char)sName[i]);
            iCount++;
        }
    sShort[iOut++] = '~';
    sShort[iOut++] = '1';
    if (iDot < iLen)
    {
        sShort[iOut++] = '.';
        for (i = iDot + 1; (i < iLen) && (i <= iDot + 3); i++)
            sShort[iOut++] = toupper((unsigned char)sName[i]);
    }
    sShort[iOut] = '\0';
}

uint32_t GetShortPathName(const char *lpszLongPath, char *lpszShortPath, uint32_t cchBuffer)
{
    struct stat st;
    char sShort[8192] = ""; // an alias is at most 1.5 times as long as its component
    const char *sPart = lpszLongPath;
    size_t iLen;

    if (stat(lpszLongPath, &st) != 0)
        return 0;
    for (;;)
    {
        iLen = strcspn(sPart, "/");
        if ((iLen == 0) || IsShortName(sPart, iLen))
            strncat(sShort, sPart, iLen);
        else
            AppendAlias(sShort, sPart, iLen);
        if (sPart[iLen] == '\0')
            break;
        strcat(sShort, "/");
        sPart += iLen + 1;
    }

    iLen = strlen(sShort);
    if (iLen >= cchBuffer)
        return (uint32_t)iLen + 1;
    strcpy(lpszShortPath, sShort);
    return (uint32_t)iLen;
}
