/* Stands in for T5557dll.dll, the USB-HID 125 kHz reader for T5557 tags that 004 LoginCtr and
   OperatorMgtCtr import for operator cards. One reader is attached; the tag on it is the card file
   (cardfile.h). Card file layout: page 0 blocks 0..7 at bytes 4*block (block 0 the configuration
   word, block 7 the password), page 1 blocks 0..3 at 32 + 4*block. In the configuration word's last
   byte, bits 25-27 (0xE0) are MAXBLK, the last block a read sends, and bit 28 (0x10) is PWD: every
   write must then present the password held in block 7. Returns 0 on failure, as the reader does;
   read_card returns the count of bytes read. */
#include "cardfile.h"

static int block_at(int page, int block)
{
	if (page == 0 && block >= 0 && block < 8) return 4 * block;
	if (page == 1 && block >= 0 && block < 4) return 32 + 4 * block;
	return -1;
}

static int password_ok(const unsigned char *password)
{
	unsigned char config[4], stored[4];
	if (!card_read(0, config, 4) || !card_read(28, stored, 4)) return 0;
	return !(config[3] & 0x10) || memcmp(stored, password, 4) == 0;
}

int find_hid_device(int vendor, int product)
{
	return 1;
}

int open_hid_device(int index)
{
	return index == 0;
}

void CloseHandles(void)
{
}

int beep(int count)
{
	return 1;
}

int write_block_with_pwd(int page, int lock, int block, const unsigned char *password, const unsigned char *data)
{
	int at = block_at(page, block);
	if (at < 0 || !password_ok(password)) return 0;
	return card_write(at, data, 4);
}

int write_config_with_pwd(const unsigned char *password, const unsigned char *data)
{
	return password_ok(password) && card_write(0, data, 4);
}

int read_card(int page, int blocks, unsigned char *out)
{
	unsigned char config[4];
	int last;
	if (page != 0 || !card_read(0, config, 4)) return 0;
	last = config[3] >> 5;
	if (blocks > last) blocks = last;
	if (blocks <= 0 || !card_read(4, out, 4 * blocks)) return 0;
	return 4 * blocks;
}
