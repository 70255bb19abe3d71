/*
 * Stand-in for Windows shell32's Recycle Bin calls (SHQueryRecycleBinW, SHEmptyRecycleBinW) on Linux.
 * It works on this machine's own recycle bin, the freedesktop trash:
 * $XDG_DATA_HOME/Trash, else ~/.local/share/Trash. Built as libshell32.dll.so so that
 * [DllImport("shell32.dll")] finds it; the root-path, window and flag arguments are ignored.
 */
#define _XOPEN_SOURCE 500
#include <dirent.h>
#include <ftw.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    uint32_t cbSize;
    int64_t i64Size;
    int64_t i64NumItems;
} SHQUERYRBINFO;

static int64_t total_bytes;

static void trash_folder(char *out, size_t size, const char *name)
{
    const char *data = getenv("XDG_DATA_HOME");
    const char *home = getenv("HOME");
    if (data != NULL && data[0] != '\0')
        snprintf(out, size, "%s/Trash/%s", data, name);
    else
        snprintf(out, size, "%s/.local/share/Trash/%s", home != NULL ? home : "", name);
}

static int add_file_size(const char *path, const struct stat *st, int type, struct FTW *walk)
{
    if (type == FTW_F)
        total_bytes += st->st_size;
    return 0;
}

static int remove_entry(const char *path, const struct stat *st, int type, struct FTW *walk)
{
    if (walk->level > 0)
        remove(path);
    return 0;
}

/* Size of the files and count of the top-level entries in Trash/files. */
int SHQueryRecycleBinW(const void *root_path, SHQUERYRBINFO *info)
{
    char files[4096];
    trash_folder(files, sizeof files, "files");
    info->i64Size = 0;
    info->i64NumItems = 0;

    DIR *dir = opendir(files);
    if (dir == NULL)
        return 0;
    struct dirent *entry;
    while ((entry = readdir(dir)) != NULL)
        if (strcmp(entry->d_name, ".") != 0 && strcmp(entry->d_name, "..") != 0)
            info->i64NumItems++;
    closedir(dir);

    total_bytes = 0;
    nftw(files, add_file_size, 16, FTW_PHYS);
    info->i64Size = total_bytes;
    return 0;
}

/* Removes everything in Trash/files and Trash/info. */
int SHEmptyRecycleBinW(void *window, const void *root_path, uint32_t flags)
{
    const char *names[] = { "files", "info" };
    for (int i = 0; i < 2; i++)
    {
        char folder[4096];
        trash_folder(folder, sizeof folder, names[i]);
        nftw(folder, remove_entry, 16, FTW_DEPTH | FTW_PHYS);
    }
    return 0;
}
