/* Stands in for kernel32.dll's INI-file functions GetPrivateProfileString and
   WritePrivateProfileString, which 013 IniFile imports with DllImport("kernel32"), on real INI
   files. Mono passes the strings as UTF-8 and the StringBuilder as a byte buffer of its capacity.
   Windows paths work: '\' becomes '/'. Sections and keys match without regard to ASCII case, the
   value is trimmed and loses one pair of enclosing quotes, as Windows reads it. A write replaces
   the key's line, or adds the key at the end of its section, or adds the section at the end of the
   file, keeping the file's line ends; the file is locked while it is read or rewritten. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>

struct hit {
	int section, key;
	size_t section_end;          /* end of the section's last line */
	size_t line_begin, line_end; /* the key's line, without its line end */
	const char *value;
	size_t value_len;
};

static char *unix_path(const char *path)
{
	char *p = strdup(path), *c;
	for (c = p; *c; c++)
		if (*c == '\\') *c = '/';
	return p;
}

static char *slurp(int fd, size_t *len)
{
	size_t cap = 4096, n = 0;
	ssize_t r;
	char *text = malloc(cap + 1);
	while ((r = read(fd, text + n, cap - n)) > 0) {
		n += r;
		if (n == cap) text = realloc(text, (cap *= 2) + 1);
	}
	text[n] = 0;
	*len = n;
	return text;
}

static int same(const char *a, size_t len, const char *b)
{
	return strlen(b) == len && strncasecmp(a, b, len) == 0;
}

static void scan(const char *t, size_t n, const char *section, const char *key, struct hit *h)
{
	size_t i = 0, b, e, s, z, c;
	int in = 0;
	memset(h, 0, sizeof *h);
	if (n >= 3 && memcmp(t, "\xEF\xBB\xBF", 3) == 0) i = 3;
	while (i < n) {
		const char *q;
		b = i;
		while (i < n && t[i] != '\n') i++;
		e = i;
		if (i < n) i++;
		if (e > b && t[e - 1] == '\r') e--;
		for (s = b, z = e; s < z && isspace((unsigned char)t[s]); s++);
		while (z > s && isspace((unsigned char)t[z - 1])) z--;
		if (s == z) continue;
		if (t[s] == '[') {
			size_t a = s + 1, c = (q = memchr(t + s, ']', z - s)) ? (size_t)(q - t) : z;
			while (a < c && isspace((unsigned char)t[a])) a++;
			while (c > a && isspace((unsigned char)t[c - 1])) c--;
			in = !h->section && same(t + a, c - a, section);
			if (in) h->section = 1, h->section_end = e;
			continue;
		}
		if (!in) continue;
		h->section_end = e;
		if (!(q = memchr(t + s, '=', z - s))) continue;
		for (c = q - t; c > s && isspace((unsigned char)t[c - 1]); c--);
		if (!same(t + s, c - s, key)) continue;
		h->key = 1;
		h->line_begin = b;
		h->line_end = e;
		for (q++; q < t + z && isspace((unsigned char)*q); q++);
		h->value = q;
		h->value_len = t + z - q;
		if (h->value_len >= 2 && (*q == '"' || *q == '\'') && q[h->value_len - 1] == *q)
			h->value++, h->value_len -= 2;
		return;
	}
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
	const char *value = def ? def : "";
	size_t len = strlen(value), n = 0;
	char *text = NULL;
	struct hit h;
	int fd;
	if (!buffer || size <= 0) return 0;
	while (len > 0 && value[len - 1] == ' ') len--;
	if (section && key && file) {
		char *path = unix_path(file);
		if ((fd = open(path, O_RDONLY)) >= 0) {
			flock(fd, LOCK_SH);
			text = slurp(fd, &n);
			close(fd);
			scan(text, n, section, key, &h);
			if (h.key) value = h.value, len = h.value_len;
		}
		free(path);
	}
	/* cut to the buffer, not inside a UTF-8 character */
	if (len > (size_t)size - 1)
		for (len = size - 1; len > 0 && (value[len] & 0xC0) == 0x80; len--);
	memcpy(buffer, value, len);
	buffer[len] = 0;
	free(text);
	return (int)len;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	char *path, *text, *out;
	const char *nl;
	size_t n, at, len;
	struct hit h;
	int fd;
	if (!section || !key || !value || !file) return 0;
	path = unix_path(file);
	fd = open(path, O_RDWR | O_CREAT, 0644);
	free(path);
	if (fd < 0) return 0;
	flock(fd, LOCK_EX);
	text = slurp(fd, &n);
	scan(text, n, section, key, &h);
	nl = memmem(text, n, "\r\n", 2) ? "\r\n" : "\n";
	out = malloc(n + strlen(section) + strlen(key) + strlen(value) + 16);
	if (h.key) {
		at = h.line_begin;
		len = sprintf(out + at, "%s=%s", key, value);
		memcpy(out, text, at);
		memcpy(out + at + len, text + h.line_end, n - h.line_end);
		len += at + n - h.line_end;
	} else if (h.section) {
		at = h.section_end;
		len = sprintf(out + at, "%s%s=%s", nl, key, value);
		memcpy(out, text, at);
		memcpy(out + at + len, text + at, n - at);
		len += n;
	} else {
		memcpy(out, text, n);
		len = n + sprintf(out + n, "%s[%s]%s%s=%s%s", n && text[n - 1] != '\n' ? nl : "",
		                  section, nl, key, value, nl);
	}
	at = lseek(fd, 0, SEEK_SET) == 0 && write(fd, out, len) == (ssize_t)len && ftruncate(fd, len) == 0;
	close(fd);
	free(text);
	free(out);
	return (long)at;
}
