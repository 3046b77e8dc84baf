/* Part of the card-reader stand-ins (dcic32.c, T5557dll.c, card.c): the card lying on the reader.
   The card is the file named by the environment variable CCMS_CARD, default card.bin in the current
   folder; no file, no card. The file holds the card's memory from its first byte; bytes beyond the
   file's end read as 0, so a blank card is an existing empty (or zero-filled) file. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>

static const char *card_path(void)
{
	const char *p = getenv("CCMS_CARD");
	return p && *p ? p : "card.bin";
}

/* Reads len bytes at offset off into buf; 0 when no card lies on the reader. */
static int card_read(long off, void *buf, long len)
{
	int fd = open(card_path(), O_RDONLY);
	long n;
	if (fd < 0) return 0;
	flock(fd, LOCK_SH);
	memset(buf, 0, len);
	n = pread(fd, buf, len, off);
	close(fd);
	return n >= 0;
}

/* Writes len bytes at offset off, keeping the rest of the card; 0 when no card lies on the reader. */
static int card_write(long off, const void *buf, long len)
{
	int fd = open(card_path(), O_WRONLY);
	long n;
	if (fd < 0) return 0;
	flock(fd, LOCK_EX);
	n = pwrite(fd, buf, len, off);
	close(fd);
	return n == len;
}
