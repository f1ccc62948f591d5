/* Stand-in for Windows' kernel32 INI functions: GetPrivateProfileString and WritePrivateProfileString. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct {
    const char *value, *value_end; /* the key's trimmed value */
    const char *line, *line_end;   /* the key's whole line, without its line break */
    const char *section_end;       /* end of the section's last line that is not empty */
} Found;

/* The whole file, or an empty text when it is missing. */
static char *read_all(const char *path, size_t *length)
{
    FILE *file = fopen(path, "rb");
    long size = 0;
    if (file && fseek(file, 0, SEEK_END) == 0)
        size = ftell(file), rewind(file);
    char *text = malloc(size + 1);
    *length = file ? fread(text, 1, size, file) : 0;
    text[*length] = '\0';
    if (file)
        fclose(file);
    return text;
}

static void trim(const char **start, const char **end)
{
    while (*start < *end && isspace((unsigned char)**start))
        (*start)++;
    while (*end > *start && isspace((unsigned char)(*end)[-1]))
        (*end)--;
}

static int same(const char *name, const char *start, const char *end)
{
    return strlen(name) == (size_t)(end - start) && strncasecmp(name, start, end - start) == 0;
}

/* Section and key names match whatever their case. */
static Found find(const char *text, const char *section, const char *key)
{
    Found found = { 0 };
    int in_section = 0;
    for (const char *line = text; *line; ) {
        const char *line_end = line + strcspn(line, "\r\n"), *start = line, *end = line_end;
        trim(&start, &end);
        if (start < end && *start == '[') {
            const char *name = start + 1, *name_end = memchr(start, ']', end - start);
            if (!name_end)
                name_end = end;
            trim(&name, &name_end);
            in_section = same(section, name, name_end);
            if (in_section)
                found.section_end = line_end;
        } else if (in_section && start < end) {
            const char *equals = memchr(start, '=', end - start), *name_end = equals;
            found.section_end = line_end;
            if (equals) {
                trim(&start, &name_end);
                if (same(key, start, name_end)) {
                    found.value = equals + 1, found.value_end = end;
                    trim(&found.value, &found.value_end);
                    found.line = line, found.line_end = line_end;
                }
            }
        }
        line = line_end + strspn(line_end, "\r\n");
    }
    return found;
}

unsigned int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buffer,
                                     unsigned int size, const char *path)
{
    size_t length;
    char *text = read_all(path, &length);
    Found found = find(text, section, key);
    const char *value = found.value ? found.value : def;
    size_t count = found.value ? (size_t)(found.value_end - found.value) : strlen(def);
    if (count > size - 1)
        count = size - 1;
    memcpy(buffer, value, count);
    buffer[count] = '\0';
    free(text);
    return count;
}

/* Replaces the key's value in its section, adds a missing key at the end of its section,
   and appends a missing section; creates the file when it is missing. */
long long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    size_t length;
    char *text = read_all(path, &length);
    Found found = find(text, section, key);
    const char *from = text + length, *to = from, *before = "";
    if (found.line)
        from = found.line, to = found.line_end;
    else if (found.section_end)
        from = to = found.section_end, before = "\n";
    else if (length > 0 && text[length - 1] != '\n')
        before = "\n";
    FILE *file = fopen(path, "wb");
    int written = file != NULL;
    if (file) {
        fprintf(file, "%.*s%s", (int)(from - text), text, before);
        if (!found.section_end)
            fprintf(file, "[%s]\n", section);
        fprintf(file, "%s=%s%s%s", key, value, found.section_end ? "" : "\n", to);
        written = fclose(file) == 0;
    }
    free(text);
    return written;
}
