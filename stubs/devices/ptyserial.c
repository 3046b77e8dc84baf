/*
 * Stand-in for the parts of a real serial port that a pseudo-terminal lacks, so that the code's
 * SerialPort (Mono's System.IO.Ports, through Brametia.Communications.SerialComm) can open the
 * pseudo-terminal that a meter-device stand-in (meters.py beside this file) links at "COMn":
 *  - modem lines: Mono sets DTR and RTS on opening a port; on a pseudo-terminal the ioctl fails with
 *    ENOTTY (Mono forgives only EINVAL). Here the lines of a pseudo-terminal read as all raised.
 *  - parity: a pseudo-terminal drops PARENB from its settings and glibc's tcsetattr then reports
 *    EINVAL (the code opens its meter lines with even parity). Here that is success when the
 *    settings differ in nothing else (the device stand-in receives the bytes without parity).
 * Preloaded into the process that opens the port; real serial ports and other calls are left alone.
 *
 *   gcc -shared -fPIC -O2 -o libptyserial.so ptyserial.c -ldl
 *   LD_PRELOAD=/abs/path/libptyserial.so mono Program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

/* Unix98 pseudo-terminal slaves have majors 136-143. */
static int is_pty(int fd)
{
	struct stat st;

	return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int ret;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	ret = real_ioctl(fd, request, arg);
	if (ret == -1 && errno == ENOTTY && is_pty(fd) &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
		return 0;
	}
	return ret;
}

int tcsetattr(int fd, int actions, const struct termios *tio)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	const tcflag_t forced = PARENB | CSIZE | CREAD;
	struct termios now;
	int ret;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	ret = real_tcsetattr(fd, actions, tio);
	if (ret == -1 && errno == EINVAL && is_pty(fd) && tcgetattr(fd, &now) == 0 &&
	    (now.c_cflag & ~forced) == (tio->c_cflag & ~forced))
		return 0;
	return ret;
}
