/*
 * Stand-in da porta serial da balança Urano, parte 2: a balança num pseudo-terminal.
 *   balanca_urano PORTA [RESPOSTA]
 * Cria o pseudo-terminal, faz de PORTA um link para ele e, a cada byte 0x04 (pedido de peso),
 * escreve "pedido" na saída padrão e responde RESPOSTA, por exemplo " L:1,250 kg". Sem RESPOSTA a
 * balança fica muda.
 * O SerialPort do Mono só abre a porta com LD_PRELOAD=libmodem_pty.so (ver modem_pty.c).
 */
#define _DEFAULT_SOURCE
#define _XOPEN_SOURCE 600
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    const char *resposta = argc > 2 ? argv[2] : "";
    struct termios modo;
    unsigned char c;
    int mestre, escravo;

    if (argc < 2)
    {
        fprintf(stderr, "uso: %s PORTA [RESPOSTA]\n", argv[0]);
        return 2;
    }
    mestre = posix_openpt(O_RDWR | O_NOCTTY);
    if (mestre < 0 || grantpt(mestre) != 0 || unlockpt(mestre) != 0)
        return 1;
    /* O lado do escravo fica aberto aqui para que o mestre não receba EIO quando o programa
     * que usa a porta a fechar. */
    escravo = open(ptsname(mestre), O_RDWR | O_NOCTTY);
    tcgetattr(escravo, &modo);
    cfmakeraw(&modo);
    tcsetattr(escravo, TCSANOW, &modo);
    unlink(argv[1]);
    if (symlink(ptsname(mestre), argv[1]) != 0)
        return 1;
    printf("%s\n", ptsname(mestre));
    fflush(stdout);

    while (read(mestre, &c, 1) == 1)
    {
        if (c != 0x04)
            continue;
        /* Cada pedido fica anotado na saída padrão */
        printf("pedido\n");
        fflush(stdout);
        if (resposta[0] != '\0')
            write(mestre, resposta, strlen(resposta));
    }
    return 0;
}
