/*
 * Stand-in for the modem lines (RTS, DTR, CTS, DSR, CD) of a real serial port, which a
 * pseudo-terminal does not have. Loaded with LD_PRELOAD under Mono: Mono's SerialPort.Open sets
 * RTS/DTR through ioctls that a pty refuses (ENOTTY/EINVAL). When the real ioctl refuses one of
 * TIOCMBIS, TIOCMBIC, TIOCMGET or TIOCMSET, this library keeps the line state itself and answers
 * success; every other call goes to the real ioctl (dlsym RTLD_NEXT).
 * A pty also has no character size or parity: it keeps CS8 without PARENB, and glibc's tcsetattr
 * then reports EINVAL for the host's 7 data bits, even parity. When tcsetattr fails so, the same
 * settings with CS8 and no parity are applied and success is answered, as a real line would.
 * Build: gcc -shared -fPIC -o modemlines.so modemlines.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>
#include <termios.h>

/* The emulated lines of the one cable: the far end is always present (CTS, DSR, CD). */
static int lines = TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);

	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

	result = real_ioctl(fd, request, arg);
	if (result != -1 || (errno != ENOTTY && errno != EINVAL) || arg == NULL)
		return result;

	switch (request) {
	case TIOCMBIS:
		lines |= *(int *)arg;
		break;
	case TIOCMBIC:
		lines &= ~*(int *)arg;
		break;
	case TIOCMSET:
		lines = *(int *)arg;
		break;
	case TIOCMGET:
		*(int *)arg = lines;
		break;
	default:
		return result;
	}
	return 0;
}

int tcsetattr(int fd, int actions, const struct termios *t)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	struct termios line;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");

	if (real_tcsetattr(fd, actions, t) == 0)
		return 0;
	if (errno != EINVAL || !(t->c_cflag & PARENB || (t->c_cflag & CSIZE) != CS8))
		return -1;
	line = *t;
	line.c_cflag = (line.c_cflag & ~(CSIZE | PARENB | PARODD)) | CS8;
	return real_tcsetattr(fd, actions, &line);
}
