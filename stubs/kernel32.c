/* A stand-in for the Windows console API, not part of setfont: the three console font calls of
   kernel32.dll that ConsoleHelper makes, for Linux, where no Windows console exists. Built with
   gcc -shared -fPIC -o libkernel32.dll.so kernel32.c, .NET loads it for DllImport("kernel32.dll").
   The console's current font lives in one text file, $CONSOLE_FONT_FILE or else /tmp/console-font,
   so that it outlives the process that set it: width, height, family, weight, then the face name. */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define STD_OUTPUT_HANDLE (-11)
#define INVALID_HANDLE_VALUE ((intptr_t)-1)
#define CONSOLE_OUTPUT ((intptr_t)1)
#define LF_FACESIZE 32

typedef struct {
    uint32_t cbSize;
    uint32_t nFont;
    int16_t X, Y;
    int32_t FontFamily;
    int32_t FontWeight;
    uint16_t FaceName[LF_FACESIZE];
} CONSOLE_FONT_INFO_EX;

static const char *font_file(void)
{
    const char *path = getenv("CONSOLE_FONT_FILE");
    return path && *path ? path : "/tmp/console-font";
}

/* Converts whole characters only, as many as fit; returns the bytes written. */
static size_t convert(const char *to, const char *from, char *in, size_t in_size, char *out, size_t out_size)
{
    iconv_t cd = iconv_open(to, from);
    size_t left = out_size;
    iconv(cd, &in, &in_size, &out, &left);
    iconv_close(cd);
    return out_size - left;
}

static int is_console(intptr_t console, const CONSOLE_FONT_INFO_EX *info)
{
    return console == CONSOLE_OUTPUT && info->cbSize == sizeof *info;
}

intptr_t GetStdHandle(int32_t nStdHandle)
{
    return nStdHandle == STD_OUTPUT_HANDLE ? CONSOLE_OUTPUT : INVALID_HANDLE_VALUE;
}

int32_t SetCurrentConsoleFontEx(intptr_t console, int32_t maximumWindow, CONSOLE_FONT_INFO_EX *info)
{
    char face[LF_FACESIZE * 4 + 1];
    size_t length = 0;
    FILE *file;

    if (!is_console(console, info) || !(file = fopen(font_file(), "w")))
        return 0;
    while (length < LF_FACESIZE && info->FaceName[length])
        length++;
    face[convert("UTF-8", "UTF-16LE", (char *)info->FaceName, length * 2, face, sizeof face - 1)] = 0;
    fprintf(file, "%d %d %d %d %s\n", info->X, info->Y, info->FontFamily, info->FontWeight, face);
    return fclose(file) == 0;
}

int32_t GetCurrentConsoleFontEx(intptr_t console, int32_t maximumWindow, CONSOLE_FONT_INFO_EX *info)
{
    char face[LF_FACESIZE * 4 + 2] = "";
    FILE *file;
    int read;

    if (!is_console(console, info) || !(file = fopen(font_file(), "r")))
        return 0;
    read = fscanf(file, "%hd %hd %d %d ", &info->X, &info->Y, &info->FontFamily, &info->FontWeight);
    fgets(face, sizeof face, file);
    fclose(file);
    if (read != 4)
        return 0;
    face[strcspn(face, "\n")] = 0;
    memset(info->FaceName, 0, sizeof info->FaceName);
    convert("UTF-16LE", "UTF-8", face, strlen(face), (char *)info->FaceName, sizeof info->FaceName);
    return 1;
}
