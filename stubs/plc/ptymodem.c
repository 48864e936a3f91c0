/*
 * Part of the stand-in for the PLC (see plc.c). Mono's SerialPort sets and reads the modem
 * lines (DTR, RTS, ...) when it opens a port; a pseudo-terminal has no modem lines, so the
 * ioctls fail and so does the open. Loaded with LD_PRELOAD, this library lets those ioctls
 * succeed on pseudo-terminals, keeping the lines set in memory. Every other call goes to the
 * C library unchanged; a real serial port needs none of this.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

static int lines = TIOCM_DTR | TIOCM_RTS;

static int is_pty(int fd)
{
    struct stat st;

    /* Unix98 pseudo-terminal slaves have the major numbers 136 to 143. */
    return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 &&
           major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next)(int, unsigned long, ...);
    va_list ap;
    void *arg;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!next)
        next = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    if ((request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS ||
         request == TIOCMBIC) && is_pty(fd)) {
        int *v = arg;

        if (request == TIOCMGET)
            *v = lines | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        else if (request == TIOCMSET)
            lines = *v;
        else if (request == TIOCMBIS)
            lines |= *v;
        else
            lines &= ~*v;
        return 0;
    }
    return next(fd, request, arg);
}
