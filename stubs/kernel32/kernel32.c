/*
 * Stand-in for Windows kernel32's MoveFileExW on Linux, as PendingFileDelete calls it: a delete
 * at the next restart (MOVEFILE_DELAY_UNTIL_REBOOT, new name NULL). As on Windows, it is refused
 * (returns 0) when the process is not elevated (effective user not root). Elevated, it records the
 * path, as UTF-8, one line, in the stand-in for the registry value PendingFileRenameOperations:
 * $XDG_DATA_HOME/PendingFileRenameOperations, else ~/.local/share/PendingFileRenameOperations.
 * Built as libkernel32.dll.so so that [DllImport("kernel32.dll")] finds it; the new name and the
 * flags are ignored.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

static void pending_file(char *out, size_t size)
{
    const char *data = getenv("XDG_DATA_HOME");
    const char *home = getenv("HOME");
    if (data != NULL && data[0] != '\0')
        snprintf(out, size, "%s/PendingFileRenameOperations", data);
    else
        snprintf(out, size, "%s/.local/share/PendingFileRenameOperations", home != NULL ? home : "");
}

/* Writes one UTF-16 string (2 bytes a unit, NUL-terminated) to the file as UTF-8. */
static void write_utf8(FILE *file, const uint16_t *text)
{
    for (; *text != 0; text++)
    {
        uint32_t code = *text;
        if (code >= 0xD800 && code < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
        {
            code = 0x10000 + ((code - 0xD800) << 10) + (text[1] - 0xDC00);
            text++;
        }

        if (code < 0x80)
            fputc((int)code, file);
        else if (code < 0x800)
        {
            fputc(0xC0 | (code >> 6), file);
            fputc(0x80 | (code & 0x3F), file);
        }
        else if (code < 0x10000)
        {
            fputc(0xE0 | (code >> 12), file);
            fputc(0x80 | ((code >> 6) & 0x3F), file);
            fputc(0x80 | (code & 0x3F), file);
        }
        else
        {
            fputc(0xF0 | (code >> 18), file);
            fputc(0x80 | ((code >> 12) & 0x3F), file);
            fputc(0x80 | ((code >> 6) & 0x3F), file);
            fputc(0x80 | (code & 0x3F), file);
        }
    }
}

/* Records the file for deletion at the next restart; nonzero when accepted. */
int MoveFileExW(const uint16_t *existing_name, const uint16_t *new_name, uint32_t flags)
{
    if (geteuid() != 0)
        return 0;

    char path[4096];
    pending_file(path, sizeof path);
    FILE *file = fopen(path, "a");
    if (file == NULL)
        return 0;
    write_utf8(file, existing_name);
    fputc('\n', file);
    return fclose(file) == 0;
}
