/*
 * Stand-in da porta serial da balança Urano, parte 1: o SerialPort do Mono não abre um
 * pseudo-terminal porque as ioctls de sinais do modem (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC)
 * falham nele com ENOTTY. Carregada com LD_PRELOAD, esta biblioteca responde 0 a essas ioctls
 * nesse caso; tudo o mais segue para a ioctl verdadeira.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long pedido, ...)
{
    static int (*verdadeira)(int, unsigned long, ...) = NULL;
    va_list args;
    void *arg;
    int r;

    va_start(args, pedido);
    arg = va_arg(args, void *);
    va_end(args);

    if (verdadeira == NULL)
        verdadeira = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = verdadeira(fd, pedido, arg);
    if (r == -1 && errno == ENOTTY &&
        (pedido == TIOCMGET || pedido == TIOCMSET || pedido == TIOCMBIS || pedido == TIOCMBIC))
    {
        if (pedido == TIOCMGET && arg != NULL)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return r;
}
