/*
 * Stand-in for the Windows kernel32 profile function GetPrivateProfileString that IniFile imports:
 * a value (trimmed, quotes removed), or the key names of a section (key NULL) as a double-NUL list;
 * names match without regard to case.
 */
#include "common.h"

static void trim(char *s)
{
    char *start = s;
    while (isspace((unsigned char)*start))
        start++;
    memmove(s, start, strlen(start) + 1);
    size_t len = strlen(s);
    while (len > 0 && isspace((unsigned char)s[len - 1]))
        s[--len] = '\0';
}

/* Appends name to a double-NUL list; returns the new used length. */
static size_t append_name(char *buffer, size_t used, int size, const char *name)
{
    size_t len = strlen(name);
    if (size < 2)
        return used;
    if (used + len + 2 > (size_t)size)
        len = (size_t)size - used - 2;
    memcpy(buffer + used, name, len);
    used += len;
    buffer[used++] = '\0';
    buffer[used] = '\0';
    return used;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
    char path[4096], line[8192], current[1024] = "";
    int listing = (key == NULL);
    size_t used = 0;
    if (size <= 0)
        return 0;
    resolve_path(file, path, sizeof path);
    FILE *f = fopen(path, "r");
    ret[0] = '\0';
    if (listing && size > 1)
        ret[1] = '\0';
    while (f && fgets(line, sizeof line, f)) {
        trim(line);
        if (line[0] == ';' || line[0] == '\0')
            continue;
        if (line[0] == '[') {
            char *end = strchr(line, ']');
            if (end)
                *end = '\0';
            snprintf(current, sizeof current, "%s", line + 1);
            trim(current);
            continue;
        }
        if (strcasecmp(current, section) != 0)
            continue;
        char *eq = strchr(line, '=');
        if (!eq)
            continue;
        *eq = '\0';
        char *name = line, *value = eq + 1;
        trim(name);
        trim(value);
        if (key == NULL) {
            used = append_name(ret, used, size, name);
        } else if (strcasecmp(name, key) == 0) {
            size_t len = strlen(value);
            if (len >= 2 && (value[0] == '"' || value[0] == '\'') && value[len - 1] == value[0]) {
                value[len - 1] = '\0';
                value++;
            }
            fclose(f);
            snprintf(ret, (size_t)size, "%s", value);
            return (int)strlen(ret);
        }
    }
    if (f)
        fclose(f);
    if (listing)
        return (int)used;
    snprintf(ret, (size_t)size, "%s", def ? def : "");
    return (int)strlen(ret);
}
