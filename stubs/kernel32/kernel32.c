/*
 * Stand-in for kernel32, for the tests on Linux: the two profile functions that
 * src/IniFile.cs calls, written from its calls. An ini file here is "[section]"
 * lines and "key=value" lines with CRLF line ends; a section's name runs to the
 * first ']' of its line, and names match without regard to case.
 * Built by tests/ into libkernel32.so beside the test assembly.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The whole file as a string, empty when there is none */
static char *load(const char *path)
{
    FILE *f = fopen(path, "rb");
    long len = 0;
    char *buf;

    if (f) {
        fseek(f, 0, SEEK_END);
        len = ftell(f);
        fseek(f, 0, SEEK_SET);
    }
    buf = malloc(len + 1);
    if (f) {
        len = fread(buf, 1, len, f);
        fclose(f);
    }
    buf[len] = 0;
    return buf;
}

static size_t line_len(const char *p)
{
    const char *end = strstr(p, "\r\n");
    return end ? (size_t)(end - p) : strlen(p);
}

static const char *next_line(const char *p)
{
    const char *end = strstr(p, "\r\n");
    return end ? end + 2 : p + strlen(p);
}

static int is_section(const char *p, const char *section)
{
    size_t n = strlen(section);
    const char *close = memchr(p, ']', line_len(p));
    return p[0] == '[' && close && (size_t)(close - p - 1) == n && strncasecmp(p + 1, section, n) == 0;
}

static int is_key(const char *p, const char *key)
{
    size_t n = strlen(key);
    return line_len(p) > n && p[n] == '=' && strncasecmp(p, key, n) == 0;
}

/* The section's header line in *start and the line after its last one in *end; 0 when it is missing */
static int find_section(const char *buf, const char *section, const char **start, const char **end)
{
    const char *p;

    for (p = buf; *p; p = next_line(p)) {
        if (is_section(p, section)) {
            *start = p;
            for (p = next_line(p); *p && *p != '['; p = next_line(p));
            *end = p;
            return 1;
        }
    }
    return 0;
}

static const char *find_key(const char *start, const char *end, const char *key)
{
    const char *p;

    for (p = next_line(start); p < end; p = next_line(p))
        if (is_key(p, key)) return p;
    return NULL;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char *buf = load(path);
    const char *start, *end, *line, *p;
    FILE *f = fopen(path, "wb");

    if (!f) {
        free(buf);
        return 0;
    }
    if (!find_section(buf, section, &start, &end)) {
        /* A missing section is added at the end of the file */
        fputs(buf, f);
        if (key) fprintf(f, "%s[%s]\r\n%s=%s\r\n", *buf && buf[strlen(buf) - 1] != '\n' ? "\r\n" : "", section, key, val);
    } else if (!key) {
        /* A null key removes the whole section */
        fwrite(buf, 1, start - buf, f);
        fputs(end, f);
    } else if ((line = find_key(start, end, key))) {
        /* The key's value is replaced */
        fwrite(buf, 1, line - buf, f);
        fprintf(f, "%s=%s", key, val);
        fputs(line + line_len(line), f);
    } else {
        /* The key is added after the last line of the section that isn't empty */
        for (line = p = start; p < end; p = next_line(p))
            if (line_len(p)) line = p;
        line = next_line(line);
        fwrite(buf, 1, line - buf, f);
        fprintf(f, "%s%s=%s\r\n", line[-1] != '\n' ? "\r\n" : "", key, val);
        fputs(line, f);
    }
    fclose(f);
    free(buf);
    return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal, int size, const char *path)
{
    char *buf = load(path);
    const char *start, *end, *line, *value = def ? def : "";
    size_t n = strlen(value);

    if (find_section(buf, section, &start, &end) && (line = find_key(start, end, key))) {
        value = line + strlen(key) + 1;
        n = line_len(line) - strlen(key) - 1;
    }
    /* At most size-1 bytes and a NUL */
    if (n > (size_t)size - 1) n = size - 1;
    memcpy(retVal, value, n);
    retVal[n] = 0;
    free(buf);
    return (int)n;
}
