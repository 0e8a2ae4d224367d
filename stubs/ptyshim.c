/* Test shim, preloaded with LD_PRELOAD: a pseudo-terminal refuses the modem-line ioctls
 * (TIOCMBIS/TIOCMBIC/TIOCMGET/TIOCMSET) that Mono's SerialPort sends when it opens a port; this
 * lets exactly those succeed where the real call fails with ENOTTY, so the lighting devices can
 * talk to the stand-in controller of lighting_controller.py. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int res = real_ioctl(fd, request, arg);
    if (res == -1 && errno == ENOTTY &&
        (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    return res;
}
