/*
 * Stand-in for Windows and Sage 300 native libraries (kernel32 profile functions, a4wapi): shared
 * helpers. Paths are taken as Windows takes them: backslashes separate folders and each name is
 * matched without regard to case (COMPANY finds Company).
 */
#ifndef STANDIN_COMMON_H
#define STANDIN_COMMON_H

#include <ctype.h>
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Resolves a Windows-style path to the file system's own spelling; out gets the best match. */
static inline void resolve_path(const char *in, char *out, size_t outsize)
{
    char path[4096];
    size_t n = 0;
    snprintf(path, sizeof path, "%s", in);
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    out[0] = '\0';
    if (path[0] == '/')
        snprintf(out, outsize, "/");
    char *save = NULL;
    for (char *part = strtok_r(path, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
        char dirname[4096];
        snprintf(dirname, sizeof dirname, "%s", out[0] ? out : ".");
        const char *found = part;
        DIR *dir = opendir(dirname);
        struct dirent *entry;
        if (dir) {
            while ((entry = readdir(dir)) != NULL)
                if (strcasecmp(entry->d_name, part) == 0) {
                    found = entry->d_name;
                    break;
                }
        }
        n = strlen(out);
        snprintf(out + n, outsize - n, "%s%s", (n == 0 || out[n - 1] == '/') ? "" : "/", found);
        if (dir)
            closedir(dir);
    }
}

/* Splits a tab-separated line in place; offsets get where each field starts. Returns the field count. */
static inline int split_tabs(char *line, int *offsets, int max)
{
    int count = 0;
    line[strcspn(line, "\r\n")] = '\0';
    offsets[count++] = 0;
    for (char *p = line; *p && count < max; p++)
        if (*p == '\t') {
            *p = '\0';
            offsets[count++] = (int)(p + 1 - line);
        }
    return count;
}

/* Copies text into a fixed-width field, padded with spaces. */
static inline void put_padded(unsigned char *field, size_t width, const char *text)
{
    size_t len = strlen(text);
    memset(field, ' ', width);
    memcpy(field, text, len < width ? len : width);
}

/* Reads a space-padded fixed-width field into a NUL-terminated, trimmed string. */
static inline void get_padded(const unsigned char *field, size_t width, char *out)
{
    size_t len = width;
    memcpy(out, field, width);
    out[width] = '\0';
    while (len > 0 && (out[len - 1] == ' ' || out[len - 1] == '\0'))
        out[--len] = '\0';
}

#endif
