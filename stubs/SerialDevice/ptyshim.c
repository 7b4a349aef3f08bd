// Stand-in for a real serial port's modem lines, for runs against a pseudo-terminal pair (socat):
// Mono's SerialPort asks for the modem lines (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC), which a Linux pty
// refuses with ENOTTY. Preloaded into the mono process, this answers those calls as a port with DSR,
// CTS and CD up would. Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl; run: LD_PRELOAD=./ptyshim.so mono ...
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
int ioctl(int fd, unsigned long req, ...) {
    static int (*real)(int, unsigned long, ...);
    va_list ap; va_start(ap, req); void *arg = va_arg(ap, void *); va_end(ap);
    if (!real) real = dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET) *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        return 0;
    }
    return r;
}
