#!/bin/sh
# Builds the native stand-ins (each source says at its top what it stands in for) with gcc into
# the folder given (absolute, or relative to this one; default out), under the names Mono looks
# for: DllImport("kernel32") -> libkernel32.so, DllImport("T5557Card9.dll") -> libT5557Card9.so.
# A library is built only when missing or older than its sources, under a temporary name that is
# then renamed, so a half-written library is never loaded.
cd "$(dirname "$0")" || exit 1
out=${1:-out}
mkdir -p "$out" || exit 1

build() { # library, source, gcc flags
	lib="$out/lib$1.so"
	if [ ! -f "$lib" ] || [ "$2" -nt "$lib" ] || [ cardfile.h -nt "$lib" ] || [ build.sh -nt "$lib" ]; then
		gcc -O2 -Wall -Wno-unused-parameter -shared -fPIC $3 -o "$lib.$$" "$2" && mv -f "$lib.$$" "$lib"
	fi
}

jobs=
for lib in kernel32 User32 dcic32 T5557dll; do
	build $lib $lib.c & jobs="$jobs $!"
done
# The card-type DLLs of 006_BusCard, from card.c, each with the Marshal.SizeOf of the struct its
# WriteCard and ReadCard take.
for card in \
	BkCard4:112 BkCard13:120 CRW_Vpud17:1096 DkCard16:440 DkCard18:576 DkCard21:484 \
	DkCard22:348 DkCard23:212 DkCard24:276 DkCard25:92 DkCard26:112 DkCard27:424 \
	DkCard32:316 DkCard34:436 DkCard36:236 MhCard16:440 MhCard18:576 MhCard21:484 \
	MhCard22:348 MhCard23:212 MhCard27:424 QsCard20:80 QsCard30:104 T5557Card1:248 \
	T5557Card2:268 T5557Card3:192 T5557Card4:112 T5557Card5:120 T5557Card6:120 T5557Card7:188 \
	T5557Card8:188 T5557Card9:112 T5557Card10:96 T5557Card11:192 T5557Card12:112 T5557Card13:120 \
	T5557Card14:64 T5557Card15:172 T5557Card19:76 T5557Card20:80 T5557Card28:112 T5557Card29:112 \
	T5557Card30:104 T5557Card31:144 T5557Card33:144 T5557Card35:168 T5557Card37:52 T5557Card38:168 \
	T5557Card39:188 T5557Card40:168 T5557Card41:176 T5557Card42:220 T5557Card43:248 \
	; do
	build ${card%:*} card.c -DCARD_SIZE=${card#*:} & jobs="$jobs $!"
done
status=0
for job in $jobs; do
	wait $job || status=1
done
exit $status
