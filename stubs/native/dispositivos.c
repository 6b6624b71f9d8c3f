/*
 * Stand-in das DLLs nativas dos dispositivos (DarumaFrameWork.dll, MEGENCOM32.dll, LePeso.dll): uma só
 * biblioteca, copiada pelo build com o nome que o Mono procura para cada DLL (libNOME.so).
 * Só as funções que o TesteDll importa, com as assinaturas que ele declara. Em vez do
 * dispositivo, cada uma grava o que recebe num arquivo do diretório atual:
 *   DarumaFrameWork.txt  texto enviado à impressora DUAL
 *   <porta>.txt          bytes escritos na impressora Diebold (MEGENCOM32)
 *   LePeso.txt           peso que a balança Urano devolve (lido, não escrito)
 */
#include <stdio.h>
#include <stdlib.h>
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

/* LePeso.dll (balança Urano): o peso lido é o conteúdo de LePeso.txt no diretório atual, que a
 * execução pode mudar a qualquer momento ("0,000" sem o arquivo); as outras chamadas ficam
 * anotadas em LePeso-chamadas.txt. O .NET libera a string devolvida, por isso ela é alocada. */

static void anotar(const char *arquivo, const char *formato, const char *texto, int numero)
{
    char linha[512];
    int n = snprintf(linha, sizeof linha, formato, texto, numero);
    gravar(arquivo, linha, n);
}

char *_LePeso(void)
{
    char peso[64] = "0,000";
    FILE *f = fopen("LePeso.txt", "rb");
    if (f != NULL)
    {
        size_t n = fread(peso, 1, sizeof peso - 1, f);
        peso[n] = '\0';
        fclose(f);
    }
    return strdup(peso);
}

int _AbrePortaSerial(const char *porta)
{
    anotar("LePeso-chamadas.txt", "AbrePortaSerial %s%.0d\n", porta, 0);
    return 1;
}

int _FechaPortaSerial(void)
{
    anotar("LePeso-chamadas.txt", "FechaPortaSerial%s%.0d\n", "", 0);
    return 1;
}

void _AlteraModeloBalanca(int modelo)
{
    anotar("LePeso-chamadas.txt", "AlteraModeloBalanca%s %d\n", "", modelo);
}

void _AlteraModoOperacao(int operacao)
{
    anotar("LePeso-chamadas.txt", "AlteraModoOperacao%s %d\n", "", operacao);
}
