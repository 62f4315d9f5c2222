/*
 * Stand-in for a serial receipt printer's modem-control lines.
 * Loaded with LD_PRELOAD so that Mono's System.IO.Ports.SerialPort can open
 * a pseudo-terminal (stubs/printers.sh makes the pair with socat): Mono sets
 * DTR/RTS through TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, which a Linux
 * pseudo-terminal refuses with ENOTTY. Only those four requests, and only
 * when the real call fails with ENOTTY, are answered as done; every other
 * call goes to the real ioctl unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
