/*
 * Stand-in for the Windows kernel32 profile (ini file) functions on Linux, where Mono has none:
 * GetPrivateProfileString and WritePrivateProfileString in the A form (UTF-8, as Mono passes
 * CharSet.Ansi strings), the unsuffixed form (the same) and the W form (UTF-16).
 * Built into libkernel32.so beside the assemblies by win32.targets, only off Windows.
 *
 * Windows semantics the code relies on: the default when the file, section or key is absent;
 * section and key names compared without regard to case; values trimmed and stripped of
 * enclosing quotes; the result truncated to the buffer size - 1 and the number of characters
 * copied returned; a write creates the file and the section; a NULL value deletes the key and
 * a NULL key deletes the section. Backslashes in the file path are taken as '/'. Listing the
 * sections or keys (a NULL section or key on read) is not supported: the code never asks for it.
 * Files are read and written as UTF-8; a new file gets CRLF line ends, an existing one keeps its own.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct {
    char **line;    /* lines without their line end */
    int count;
    const char *eol;
} IniFile;

static char *path_of(const char *file)
{
    char *p = strdup(file), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

/* Reads the file into lines; a missing file gives no lines. */
static void ini_load(IniFile *ini, const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text = NULL, *s, *nl, *next;
    long size = 0;

    ini->line = NULL;
    ini->count = 0;
    ini->eol = "\r\n";
    if (f == NULL) return;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (size < 0 || (text = malloc(size + 1)) == NULL) {
        fclose(f);
        return;
    }
    size = (long)fread(text, 1, size, f);
    fclose(f);
    text[size] = '\0';
    if (strchr(text, '\n') != NULL && strstr(text, "\r\n") == NULL) ini->eol = "\n";

    ini->line = malloc(sizeof(char *) * (size + 1));
    for (s = text; *s; s = next) {
        nl = strchr(s, '\n');
        next = nl != NULL ? nl + 1 : s + strlen(s);
        if (nl == NULL) nl = next;
        if (nl > s && nl[-1] == '\r') nl--;
        *nl = '\0';
        ini->line[ini->count++] = strdup(s);
    }
    free(text);
}

static void ini_free(IniFile *ini)
{
    int i;
    for (i = 0; i < ini->count; i++) free(ini->line[i]);
    free(ini->line);
}

static int ini_save(IniFile *ini, const char *path)
{
    FILE *f = fopen(path, "wb");
    int i;
    if (f == NULL) return 0;
    for (i = 0; i < ini->count; i++) {
        fputs(ini->line[i], f);
        fputs(ini->eol, f);
    }
    return fclose(f) == 0;
}

/* Trims blanks from both ends of s[0..*len), moving s forward. */
static const char *trim(const char *s, size_t *len)
{
    while (*len > 0 && (*s == ' ' || *s == '\t')) { s++; (*len)--; }
    while (*len > 0 && (s[*len - 1] == ' ' || s[*len - 1] == '\t')) (*len)--;
    return s;
}

static int same_name(const char *s, size_t len, const char *name)
{
    return strlen(name) == len && strncasecmp(s, name, len) == 0;
}

/* True when the line is a section header; gives its name. */
static int section_of(const char *line, const char **name, size_t *len)
{
    size_t n = strlen(line);
    const char *s = trim(line, &n), *end;
    if (n == 0 || *s != '[') return 0;
    end = memchr(s, ']', n);
    *len = end != NULL ? (size_t)(end - s - 1) : n - 1;
    *name = trim(s + 1, len);
    return 1;
}

/* True when the line is "key=value" for the given key; gives the value. */
static int key_of(const char *line, const char *key, const char **value, size_t *len)
{
    const char *eq = strchr(line, '=');
    size_t n;
    const char *s;
    if (eq == NULL) return 0;
    n = (size_t)(eq - line);
    s = trim(line, &n);
    if (!same_name(s, n, key)) return 0;
    *len = strlen(eq + 1);
    *value = trim(eq + 1, len);
    return 1;
}

/* Finds the section: its header line and the line after its last line; -1 when absent. */
static int find_section(IniFile *ini, const char *section, int *end)
{
    const char *name;
    size_t len;
    int i, start = -1;
    for (i = 0; i < ini->count; i++) {
        if (!section_of(ini->line[i], &name, &len)) continue;
        if (start >= 0) break;
        if (same_name(name, len, section)) start = i;
    }
    *end = i;
    return start;
}

/* The value of section/key as a new string, quotes removed; NULL when absent. */
static char *profile_find(const char *section, const char *key, const char *file)
{
    IniFile ini;
    char *path = path_of(file), *result = NULL;
    const char *value;
    size_t len;
    int i, end, start;

    ini_load(&ini, path);
    start = find_section(&ini, section, &end);
    for (i = start + 1; start >= 0 && i < end; i++) {
        if (!key_of(ini.line[i], key, &value, &len)) continue;
        if (len >= 2 && (value[0] == '"' || value[0] == '\'') && value[len - 1] == value[0]) {
            value++;
            len -= 2;
        }
        result = strndup(value, len);
        break;
    }
    ini_free(&ini);
    free(path);
    return result;
}

static int profile_write(const char *section, const char *key, const char *value, const char *file)
{
    IniFile ini;
    char *path = path_of(file), *text;
    const char *v;
    size_t len;
    int i, end, start, at = -1, ok = 1;

    ini_load(&ini, path);
    ini.line = realloc(ini.line, sizeof(char *) * (ini.count + 2));
    start = find_section(&ini, section, &end);
    for (i = start + 1; start >= 0 && i < end && key != NULL; i++)
        if (key_of(ini.line[i], key, &v, &len)) { at = i; break; }

    if (key == NULL || value == NULL) {
        /* delete the section or the key */
        int from = key == NULL ? start : at, to = key == NULL ? end : at + 1;
        if (from >= 0) {
            for (i = from; i < to; i++) free(ini.line[i]);
            memmove(ini.line + from, ini.line + to, sizeof(char *) * (ini.count - to));
            ini.count -= to - from;
            ok = ini_save(&ini, path);
        }
    } else {
        /* a key found keeps its spelling in the file (same length, as names match) */
        text = malloc(strlen(key) + strlen(value) + 2);
        if (at >= 0) {
            len = (size_t)(strchr(ini.line[at], '=') - ini.line[at]);
            v = trim(ini.line[at], &len);
            sprintf(text, "%.*s=%s", (int)len, v, value);
            free(ini.line[at]);
            ini.line[at] = text;
        } else {
            sprintf(text, "%s=%s", key, value);
            if (start < 0) {
                char *header = malloc(strlen(section) + 3);
                sprintf(header, "[%s]", section);
                start = ini.count;
                ini.line[ini.count++] = header;
                end = ini.count;
            }
            /* after the last non-blank line of the section */
            for (at = end; at - 1 > start; at--) {
                len = strlen(ini.line[at - 1]);
                trim(ini.line[at - 1], &len);
                if (len > 0) break;
            }
            memmove(ini.line + at + 1, ini.line + at, sizeof(char *) * (ini.count - at));
            ini.line[at] = text;
            ini.count++;
        }
        ok = ini_save(&ini, path);
    }
    ini_free(&ini);
    free(path);
    return ok;
}

/* The text to return: the value found, else the default with trailing blanks removed. */
static char *profile_get(const char *section, const char *key, const char *def, const char *file)
{
    char *found = NULL;
    size_t len;
    if (section != NULL && key != NULL && file != NULL)
        found = profile_find(section, key, file);
    if (found != NULL) return found;
    if (def == NULL) def = "";
    len = strlen(def);
    while (len > 0 && def[len - 1] == ' ') len--;
    return strndup(def, len);
}

/* ---------- A form: UTF-8 ---------- */

uint32_t GetPrivateProfileStringA(const char *section, const char *key, const char *def,
                                  char *result, uint32_t size, const char *file)
{
    char *text;
    size_t n;
    if (result == NULL || size == 0) return 0;
    text = profile_get(section, key, def, file);
    n = strlen(text);
    if (n > size - 1) {
        n = size - 1;
        while (n > 0 && ((unsigned char)text[n] & 0xC0) == 0x80) n--;   /* keep whole characters */
    }
    memcpy(result, text, n);
    result[n] = '\0';
    free(text);
    return (uint32_t)n;
}

int32_t WritePrivateProfileStringA(const char *section, const char *key, const char *value,
                                   const char *file)
{
    if (section == NULL || file == NULL) return 0;
    return profile_write(section, key, value, file);
}

uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def,
                                 char *result, uint32_t size, const char *file)
{
    return GetPrivateProfileStringA(section, key, def, result, size, file);
}

int32_t WritePrivateProfileString(const char *section, const char *key, const char *value,
                                  const char *file)
{
    return WritePrivateProfileStringA(section, key, value, file);
}

/* ---------- W form: UTF-16 ---------- */

static char *utf8_of(const uint16_t *w)
{
    size_t n = 0, i;
    char *s, *o;
    if (w == NULL) return NULL;
    while (w[n]) n++;
    o = s = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) {
            *o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 0x3F));
            *o++ = (char)(0x80 | (c & 0x3F));
        } else {
            *o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 0x3F));
            *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *o = '\0';
    return s;
}

/* Writes s as UTF-16 into w (at most size - 1 units, then 0); returns the units written. */
static uint32_t utf16_to(const char *s, uint16_t *w, uint32_t size)
{
    const unsigned char *p = (const unsigned char *)s;
    uint32_t n = 0;
    while (*p) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- > 0 && (*p & 0xC0) == 0x80) c = c << 6 | (*p++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 > size - 1) break;
            w[n++] = (uint16_t)(0xD800 + ((c - 0x10000) >> 10));
            w[n++] = (uint16_t)(0xDC00 + ((c - 0x10000) & 0x3FF));
        } else {
            if (n + 1 > size - 1) break;
            w[n++] = (uint16_t)c;
        }
    }
    w[n] = 0;
    return n;
}

uint32_t GetPrivateProfileStringW(const uint16_t *section, const uint16_t *key,
                                  const uint16_t *def, uint16_t *result, uint32_t size,
                                  const uint16_t *file)
{
    char *s = utf8_of(section), *k = utf8_of(key), *d = utf8_of(def), *f = utf8_of(file), *text;
    uint32_t n = 0;
    if (result != NULL && size > 0) {
        text = profile_get(s, k, d, f);
        n = utf16_to(text, result, size);
        free(text);
    }
    free(s); free(k); free(d); free(f);
    return n;
}

int32_t WritePrivateProfileStringW(const uint16_t *section, const uint16_t *key,
                                   const uint16_t *value, const uint16_t *file)
{
    char *s = utf8_of(section), *k = utf8_of(key), *v = utf8_of(value), *f = utf8_of(file);
    int32_t ok = WritePrivateProfileStringA(s, k, v, f);
    free(s); free(k); free(v); free(f);
    return ok;
}
