/*
 * Device stand-in (not the real device): part of the serial cable to stubs/device_sim.py.
 *
 * Preloaded (LD_PRELOAD) into the program's Mono process. Mono's SerialPort sets and reads
 * the modem lines DTR/RTS (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) when it opens a port; the
 * pseudo-terminal that socat gives us refuses these with ENOTTY or EINVAL, so Open throws
 * "Inappropriate ioctl for device". This wrapper passes every ioctl to the real one and, only
 * when one of those four fails with ENOTTY or EINVAL, answers success instead: TIOCMGET gives
 * the lines as last set (DTR and RTS on at start) plus CTS, DSR and CD on, as a cable with the
 * device at its other end would show. Likewise TIOCGSERIAL/TIOCSSERIAL, which Mono uses to set
 * baud rates above 921600 or off the standard list (a pty has no speed: TIOCGSERIAL answers a
 * zeroed serial_struct, TIOCSSERIAL is accepted). Real serial ports are not affected.
 *
 * Build: gcc -shared -fPIC -o ioctl_shim.so ioctl_shim.c -ldl   (stubs/start.sh does this)
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <linux/serial.h>

/* Output lines as set through the calls below; input lines always on. */
static int out_lines = TIOCM_DTR | TIOCM_RTS;
#define OUT_MASK (TIOCM_DTR | TIOCM_RTS)
#define IN_LINES (TIOCM_CTS | TIOCM_DSR | TIOCM_CD)

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int rc, saved;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    rc = real_ioctl(fd, request, arg);
    if (rc != -1 || (errno != ENOTTY && errno != EINVAL))
        return rc;

    saved = errno;
    switch (request) {
    case TIOCMGET:
        if (!arg) break;
        *(int *)arg = out_lines | IN_LINES;
        return 0;
    case TIOCMSET:
        if (!arg) break;
        out_lines = *(int *)arg & OUT_MASK;
        return 0;
    case TIOCMBIS:
        if (!arg) break;
        out_lines |= *(int *)arg & OUT_MASK;
        return 0;
    case TIOCMBIC:
        if (!arg) break;
        out_lines &= ~(*(int *)arg & OUT_MASK);
        return 0;
    case TIOCGSERIAL:
        if (!arg) break;
        memset(arg, 0, sizeof(struct serial_struct));
        return 0;
    case TIOCSSERIAL:
        return 0;
    }
    errno = saved;
    return rc;
}
