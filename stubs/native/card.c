/* Stands in for the card-type DLLs of 006_BusCard (T5557CardN, DkCardN, MhCardN, QsCardN, BkCardN,
   CRW_Vpud17). Each is imported as int WriteCard(CardDataStruct) with the struct by value and
   int ReadCard(ref CardDataStruct); 0 is success. Built once per DLL with CARD_SIZE, the
   Marshal.SizeOf of that DLL's struct (all Int32 fields). WriteCard stores the struct's bytes at the
   start of the card (cardfile.h); ReadCard fills the struct from there, so a blank card reads as all
   zeros: card kind 0, a new card. No card on the reader: both return 1. */
#include "cardfile.h"

#ifndef CARD_SIZE
#error CARD_SIZE must be given
#endif

/* The same shape as the C# struct, so a by-value argument travels as the C ABI passes it
   (copied on the stack on x86-64, by reference to a copy on arm64), as Mono's marshaller does. */
struct card_data { int field[CARD_SIZE / 4]; };

int WriteCard(struct card_data data)
{
	return card_write(0, &data, sizeof data) ? 0 : 1;
}

int ReadCard(struct card_data *data)
{
	return card_read(0, data, sizeof *data) ? 0 : 1;
}
