/*
 * Stand-in for the four kernel32 functions that LibraryLoader imports, for Mono on Linux (mapped
 * by the <dllmap> lines in App.config): LoadLibrary, GetProcAddress and FreeLibrary over dlopen,
 * dlsym and dlclose, and GetPrivateProfileString reading an INI file. The strings of
 * GetPrivateProfileString arrive as UTF-16, as CharSet.Unicode marshals them.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

void *LoadLibrary(const char *fileName)
{
    return dlopen(fileName, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *procName)
{
    return dlsym(module, procName);
}

int FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}

/* UTF-16 to UTF-8; the caller frees the result. */
static char *to_utf8(const uint16_t *text)
{
    size_t n = 0, o = 0;
    while (text && text[n])
        n++;
    char *out = malloc(n * 3 + 1);
    for (size_t i = 0; i < n; i++) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80) {
            out[o++] = (char)c;
        } else if (c < 0x800) {
            out[o++] = (char)(0xC0 | (c >> 6));
            out[o++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[o++] = (char)(0xE0 | (c >> 12));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[o++] = (char)(0xF0 | (c >> 18));
            out[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[o] = 0;
    return out;
}

/* UTF-8 into a UTF-16 buffer of size units, always terminated; gives the units written. */
static int to_utf16(const char *text, uint16_t *out, int size)
{
    const unsigned char *s = (const unsigned char *)text;
    int o = 0;
    while (*s && o < size - 1) {
        uint32_t c = *s++;
        if (c >= 0xF0) {
            c = ((c & 0x07) << 18) | ((s[0] & 0x3F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F);
            s += 3;
        } else if (c >= 0xE0) {
            c = ((c & 0x0F) << 12) | ((s[0] & 0x3F) << 6) | (s[1] & 0x3F);
            s += 2;
        } else if (c >= 0xC0) {
            c = ((c & 0x1F) << 6) | (s[0] & 0x3F);
            s += 1;
        }
        if (c >= 0x10000) {
            if (o + 2 > size - 1)
                break;
            c -= 0x10000;
            out[o++] = (uint16_t)(0xD800 + (c >> 10));
            out[o++] = (uint16_t)(0xDC00 + (c & 0x3FF));
        } else {
            out[o++] = (uint16_t)c;
        }
    }
    if (size > 0)
        out[o] = 0;
    return o;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t')
        s++;
    char *end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
        *--end = 0;
    return s;
}

int GetPrivateProfileString(const uint16_t *section, const uint16_t *key, const uint16_t *def,
                            uint16_t *retVal, int size, const uint16_t *filePath)
{
    char *wanted_section = to_utf8(section), *wanted_key = to_utf8(key);
    char *value = to_utf8(def), *path = to_utf8(filePath);
    FILE *file = fopen(path, "r");
    if (file) {
        char line[4096];
        int in_section = 0;
        while (fgets(line, sizeof line, file)) {
            char *text = trim(line);
            if (*text == '[') {
                char *close = strchr(text, ']');
                if (close)
                    *close = 0;
                in_section = strcasecmp(trim(text + 1), wanted_section) == 0;
            } else if (in_section && *text != ';') {
                char *equals = strchr(text, '=');
                if (equals) {
                    *equals = 0;
                    if (strcasecmp(trim(text), wanted_key) == 0) {
                        free(value);
                        value = strdup(trim(equals + 1));
                        break;
                    }
                }
            }
        }
        fclose(file);
    }
    int written = to_utf16(value, retVal, size);
    free(wanted_section);
    free(wanted_key);
    free(value);
    free(path);
    return written;
}
