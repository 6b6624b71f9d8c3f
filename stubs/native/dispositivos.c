/*
 * Stand-in das DLLs nativas dos dispositivos (DarumaFrameWork.dll, MEGENCOM32.dll): uma só
 * biblioteca, copiada pelo build com o nome que o Mono procura para cada DLL (libNOME.so).
 * Só as funções que o TesteDll importa, com as assinaturas que ele declara. Em vez do
 * dispositivo, cada uma grava o que recebe num arquivo do diretório atual:
 *   DarumaFrameWork.txt  texto enviado à impressora DUAL
 *   <porta>.txt          bytes escritos na impressora Diebold (MEGENCOM32)
 */
#include <stdio.h>
#include <string.h>

static int gravar(const char *arquivo, const char *dados, int tamanho)
{
    FILE *f = fopen(arquivo, "ab");
    if (f == NULL)
        return -1;
    fwrite(dados, 1, (size_t)tamanho, f);
    fclose(f);
    return tamanho;
}

static int gravarPorta(const char *porta, const char *dados, int tamanho)
{
    char arquivo[512];
    snprintf(arquivo, sizeof arquivo, "%s.txt", porta);
    return gravar(arquivo, dados, tamanho);
}

/* DarumaFrameWork.dll: 1 é sucesso */

int eDefinirProduto_Daruma(const char *produto)
{
    return (strcmp(produto, "DUAL") == 0 || strcmp(produto, "ECF") == 0) ? 1 : -1;
}

int iImprimirTexto_DUAL_DarumaFramework(const char *texto, int tamanho)
{
    int n = tamanho > 0 ? tamanho : (int)strlen(texto);
    return gravar("DarumaFrameWork.txt", texto, n) == n ? 1 : -1;
}

int rStatusUltimoCmdInt_ECF_Daruma(int *status, int *aviso)
{
    *status = 0;
    *aviso = 0;
    return 1;
}

static int interpretar(const char *tipo, int codigo, char *mensagem)
{
    if (codigo == 0 || (codigo == 1 && strcmp(tipo, "Retorno") == 0))
        strcpy(mensagem, "[0] - Sem erro");
    else
        snprintf(mensagem, 300, "[%d] - %s %d", codigo, tipo, codigo);
    return 1;
}

int eInterpretarErro_ECF_Daruma(int codigo, char *mensagem)
{
    return interpretar("Erro", codigo, mensagem);
}

int eInterpretarAviso_ECF_Daruma(int codigo, char *mensagem)
{
    return interpretar("Aviso", codigo, mensagem);
}

int eInterpretarRetorno_ECF_Daruma(int codigo, char *mensagem)
{
    return interpretar("Retorno", codigo, mensagem);
}

/* MEGENCOM32.dll: 0 é sucesso */

int MEGENCOM32_AbrirDispositivo(const char *porta, int velocidade, unsigned char paridade, int bitsDados, int bitsParada, int controleFluxo)
{
    return gravarPorta(porta, "", 0) == 0 ? 0 : 2;
}

int MEGENCOM32_EscrevernoDispositivo(const char *porta, const char *texto, int tamanho, int *qtdEscrita)
{
    *qtdEscrita = gravarPorta(porta, texto, tamanho);
    return *qtdEscrita == tamanho ? 0 : 3;
}

int MEGENCOM32_FecharDispositivo(const char *porta)
{
    return 0;
}
