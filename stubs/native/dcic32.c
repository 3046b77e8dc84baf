/* Stands in for dcic32.dll, the contact IC-card reader (SLE4442 / 24Cxx memory cards) that
   004 LoginCtr, OperatorMgtCtr and 006 DkCard25 import. The reader is always attached; the card
   on it is the card file (cardfile.h). Card file layout: bytes 0..2047 the card memory that
   IC_Read / IC_Write address; bytes 2048..2051 the SLE4442 security memory: the count of failed
   password checks (3 lock the card), then the 3-byte PSC. A file shorter than that holds the
   factory state: no failures, PSC FF FF FF. Writing the memory or the PSC needs the PSC presented
   since the card was last powered (IC_InitComm, IC_Down, IC_ExitComm). Returns 0 on success. */
#include "cardfile.h"

#define MEMORY_SIZE 2048
#define SECURITY_AT MEMORY_SIZE

static int card_present(void)
{
	return access(card_path(), F_OK) == 0;
}

static int s_iVerified;
static short s_iType;

int IC_InitComm(short port)
{
	s_iVerified = 0;
	return port < 0 ? -1 : port + 1;
}

short IC_ExitComm(int device)
{
	s_iVerified = 0;
	return 0;
}

short IC_Down(int device)
{
	s_iVerified = 0;
	return 0;
}

short IC_Status(int device)
{
	return card_present() ? 0 : 1;
}

int IC_CheckCard(int device)
{
	return card_present() ? s_iType : -1;
}

short IC_InitType(int device, short type)
{
	s_iType = type;
	return 0;
}

short IC_DevBeep(int device, int time)
{
	return 0;
}

short IC_Read(int device, short offset, short len, unsigned char *buffer)
{
	if (offset < 0 || len < 0 || offset + len > MEMORY_SIZE) return 1;
	return card_read(offset, buffer, len) ? 0 : 1;
}

short IC_Write(int device, short offset, short len, const unsigned char *buffer)
{
	if (!s_iVerified || offset < 0 || len < 0 || offset + len > MEMORY_SIZE) return 1;
	return card_write(offset, buffer, len) ? 0 : 1;
}

/* security memory: [0] failed checks, [1..3] PSC */
static int read_security(unsigned char sec[4])
{
	long size;
	FILE *f = fopen(card_path(), "rb");
	if (!f) return 0;
	fseek(f, 0, SEEK_END);
	size = ftell(f);
	fclose(f);
	if (size < SECURITY_AT + 4) {
		sec[0] = 0;
		memset(sec + 1, 0xFF, 3);
		return 1;
	}
	return card_read(SECURITY_AT, sec, 4);
}

short IC_CheckPass_SLE4442(int device, const unsigned char *password)
{
	unsigned char sec[4];
	if (!read_security(sec) || sec[0] >= 3) return 1;
	s_iVerified = memcmp(sec + 1, password, 3) == 0;
	sec[0] = s_iVerified ? 0 : sec[0] + 1;
	if (!card_write(SECURITY_AT, sec, 4)) return 1;
	return s_iVerified ? 0 : 1;
}

short IC_ChangePass_SLE4442(int device, const unsigned char *password)
{
	unsigned char sec[4];
	if (!s_iVerified || !read_security(sec)) return 1;
	memcpy(sec + 1, password, 3);
	return card_write(SECURITY_AT, sec, 4) ? 0 : 1;
}
