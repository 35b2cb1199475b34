/* Stand-in for a serial port's modem lines, for the CSTIC device stand-in (stubs/CsticDevice).
 * A pseudo-terminal has no RTS or DTR: the kernel answers their requests with ENOTTY, and the
 * CSTIC driver raises RTS for every exchange. Preloaded (LD_PRELOAD) into the process that runs
 * the driver, this lets TIOCMBIS, TIOCMBIC, TIOCMSET and TIOCMGET succeed on a terminal that has
 * no modem lines, keeping their state in memory; every other ioctl, and every other answer of the
 * C library, is left as it is. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int modem_lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, arg);
    if (result != -1 || errno != ENOTTY)
        return result;
    if ((request != TIOCMBIS && request != TIOCMBIC && request != TIOCMSET && request != TIOCMGET) || !isatty(fd))
        return result;

    int *lines = arg;
    if (request == TIOCMBIS)
        modem_lines |= *lines;
    else if (request == TIOCMBIC)
        modem_lines &= ~*lines;
    else if (request == TIOCMSET)
        modem_lines = *lines;
    else
        *lines = modem_lines;
    return 0;
}
