/*
 * Stand-in das DLLs nativas dos dispositivos e das bibliotecas de TEF e de assinatura: uma só
 * biblioteca, copiada pelo build com o nome que o Mono procura para cada DLL (libNOME.so):
 * DarumaFrameWork, MEGENCOM32, LePeso, PcScale, dllsat, GERSAT, CliSiTef32I (e CliSitef32I),
 * sign_bema, Winppla. Só as funções que o TesteDll importa, com as assinaturas que ele declara.
 * Em vez do dispositivo, cada uma responde de forma simples e grava o que recebe num arquivo
 * do diretório atual:
 *   DarumaFrameWork.txt  texto enviado à impressora DUAL
 *   <porta>.txt          bytes escritos na impressora Diebold (MEGENCOM32)
 *   LePeso.txt           peso que a balança Urano devolve (lido, não escrito)
 *   LePeso-chamadas.txt, PcScale.txt, CliSiTef.txt   chamadas recebidas
 *   Winppla.txt          textos e códigos de barras das etiquetas Argox
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

static int gravar(const char *arquivo, const char *dados, int tamanho)
{
    FILE *f = fopen(arquivo, "ab");
    if (f == NULL)
        return -1;
    fwrite(dados, 1, (size_t)tamanho, f);
    fclose(f);
    return tamanho;
}

/* Acrescenta ao arquivo uma linha montada como no printf */
static void anotar(const char *arquivo, const char *formato, ...)
{
    char linha[640];
    va_list args;
    int n;
    va_start(args, formato);
    n = vsnprintf(linha, sizeof linha, formato, args);
    va_end(args);
    gravar(arquivo, linha, n < (int)sizeof linha ? n : (int)sizeof linha - 1);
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
    anotar("LePeso-chamadas.txt", "AbrePortaSerial %s\n", porta);
    return 1;
}

int _FechaPortaSerial(void)
{
    anotar("LePeso-chamadas.txt", "FechaPortaSerial\n");
    return 1;
}

void _AlteraModeloBalanca(int modelo)
{
    anotar("LePeso-chamadas.txt", "AlteraModeloBalanca %d\n", modelo);
}

void _AlteraModoOperacao(int operacao)
{
    anotar("LePeso-chamadas.txt", "AlteraModoOperacao %d\n", operacao);
}

/* CliSiTef32I.dll (TEF): uma venda pede um campo (os 4 últimos dígitos do cartão) e termina
 * aprovada; configuração, início, fim e mensagens do PinPad ficam anotados em CliSiTef.txt.
 * Retornos: 0 pronto, 10000 continuar, -2 operação interrompida. */

static int passoTef = 0;
static char valorTef[64];

int ConfiguraIntSiTefInterativo(const char *ip, const char *loja, const char *terminal, short resultado)
{
    anotar("CliSiTef.txt", "Configura %s %s %s\n", ip, loja, terminal);
    return (ip[0] && loja[0] && terminal[0]) ? 0 : 1;
}

int ConfiguraIntSiTefInterativoEx(const char *ip, const char *loja, const char *terminal, short resultado, const char *adicionais)
{
    anotar("CliSiTef.txt", "Configura %s %s %s %s\n", ip, loja, terminal, adicionais);
    return (ip[0] && loja[0] && terminal[0]) ? 0 : 1;
}

int IniciaFuncaoSiTefInterativo(int funcao, const char *valor, const char *cupom, const char *data, const char *hora, const char *operador, const char *restricoes)
{
    anotar("CliSiTef.txt", "Inicia %d %s %s %s %s %s\n", funcao, valor, cupom, data, hora, operador);
    snprintf(valorTef, sizeof valorTef, "%s", valor);
    passoTef = 0;
    return 10000;
}

int ContinuaFuncaoSiTefInterativo(int *comando, int *tipoCampo, short *minimo, short *maximo, char *buffer, int tamanho, int continua)
{
    if (continua == -1)
        return -2;
    switch (passoTef++)
    {
    case 0:
        /* comando 30: o operador digita um campo de 4 a 4 caracteres */
        *comando = 30;
        *tipoCampo = 512;
        *minimo = 4;
        *maximo = 4;
        snprintf(buffer, tamanho, "Digite os 4 ultimos digitos do cartao");
        return 10000;
    case 1:
        /* comando 3: mensagem ao operador com o que foi digitado */
        *comando = 3;
        *tipoCampo = 0;
        *minimo = 0;
        *maximo = 0;
        {
            char digitado[64];
            snprintf(digitado, sizeof digitado, "%s", buffer);
            snprintf(buffer, tamanho, "Transacao aprovada: cartao final %s valor %s", digitado, valorTef);
        }
        return 10000;
    default:
        *comando = 0;
        buffer[0] = '\0';
        return 0;
    }
}

void FinalizaTransacaoSiTefInterativo(int confirma, const char *cupom, const char *data, const char *hora)
{
    anotar("CliSiTef.txt", "Finaliza %d %s %s %s\n", confirma, cupom, data, hora);
}

int VerificaPresencaPinPad(void)
{
    return 1;
}

void EscreveMensagemPermanentePinPad(const char *mensagem)
{
    anotar("CliSiTef.txt", "PinPad %s\n", mensagem);
}

int AbrePinPad(void)
{
    return 0;
}

int FechaPinPad(void)
{
    return 0;
}

int LeSimNaoPinPad(const char *mensagem)
{
    return 1;
}

int LeCartaoDireto(const char *mensagem, char *trilha1, char *trilha2)
{
    strcpy(trilha1, "B4111111111111111^CLIENTE/TESTE^2812101");
    strcpy(trilha2, "4111111111111111=2812101");
    return 0;
}

/* sign_bema.dll (assinatura do PAF): as chaves são textos hexadecimais; o EAD é o MD5 do
 * arquivo com a chave privada, acrescentado ao fim do arquivo quando iSign é 1. */

#include <openssl/evp.h>

static int md5Hex(const unsigned char *dados, size_t n, const char *chave, char *saida)
{
    unsigned char resumo[EVP_MAX_MD_SIZE];
    unsigned int tam = 0;
    EVP_MD_CTX *ctx = EVP_MD_CTX_new();
    EVP_DigestInit_ex(ctx, EVP_md5(), NULL);
    EVP_DigestUpdate(ctx, dados, n);
    if (chave != NULL)
        EVP_DigestUpdate(ctx, chave, strlen(chave));
    EVP_DigestFinal_ex(ctx, resumo, &tam);
    EVP_MD_CTX_free(ctx);
    for (unsigned int i = 0; i < tam; i++)
        sprintf(saida + 2 * i, "%02X", resumo[i]);
    return (int)(2 * tam);
}

static unsigned char *lerArquivo(const char *nome, size_t *n)
{
    FILE *f = fopen(nome, "rb");
    unsigned char *dados;
    if (f == NULL)
        return NULL;
    fseek(f, 0, SEEK_END);
    *n = (size_t)ftell(f);
    fseek(f, 0, SEEK_SET);
    dados = malloc(*n + 1);
    *n = fread(dados, 1, *n, f);
    fclose(f);
    return dados;
}

static void copiarNoEspaco(char *destino, const char *texto)
{
    /* A string de VBByRefStr tem o tamanho que o chamador reservou */
    size_t espaco = strlen(destino), n = strlen(texto);
    memcpy(destino, texto, n < espaco ? n : espaco);
}

static int tipoBiblioteca = 0;

int setLibType(int tipo)
{
    tipoBiblioteca = tipo;
    return 1;
}

int genkkey(char *chavePublica, char *chavePrivada)
{
    char privada[33], publica[33];
    unsigned char semente[32];
    snprintf((char *)semente, sizeof semente, "%ld-%d", (long)time(NULL), (int)getpid());
    md5Hex(semente, strlen((char *)semente), NULL, privada);
    md5Hex((unsigned char *)privada, 32, NULL, publica);
    copiarNoEspaco(chavePublica, publica);
    copiarNoEspaco(chavePrivada, privada);
    return 1;
}

/* MD5 do arquivo inteiro (com a chave, se houver); 0 quando o arquivo não abre */
static int resumirArquivo(const char *arquivo, const char *chave, char *resumo)
{
    size_t n;
    unsigned char *dados = lerArquivo(arquivo, &n);
    if (dados == NULL)
        return 0;
    md5Hex(dados, n, chave, resumo);
    free(dados);
    return 1;
}

int generateEAD(const char *arquivo, const char *chavePublica, const char *chavePrivada, char *ead, int assinar)
{
    char resumo[33];
    if (!resumirArquivo(arquivo, chavePrivada, resumo))
        return 0;
    copiarNoEspaco(ead, resumo);
    if (assinar == 1)
        anotar(arquivo, "EAD%s\r\n", resumo);
    return 1;
}

int validateFile(const char *arquivo, const char *chavePublica, const char *chavePrivada)
{
    size_t n;
    char resumo[33];
    unsigned char *dados = lerArquivo(arquivo, &n);
    int valido;
    /* A última linha é "EAD" + 32 dígitos + CRLF */
    if (dados == NULL || n < 37 || memcmp(dados + n - 37, "EAD", 3) != 0)
    {
        free(dados);
        return 0;
    }
    md5Hex(dados, n - 37, chavePrivada, resumo);
    valido = memcmp(dados + n - 34, resumo, 32) == 0;
    free(dados);
    return valido ? 1 : 0;
}

int md5FromFile(const char *arquivo, char *md5)
{
    char resumo[33];
    if (!resumirArquivo(arquivo, NULL, resumo))
        return 0;
    copiarNoEspaco(md5, resumo);
    return 1;
}

/* PcScale.dll (balança Filizola): peso fixo de 1,250 kg; o preço é o último enviado; as
 * chamadas ficam anotadas em PcScale.txt. Campos: 0 peso, 1 preço, 2 total. */

static double precoFilizola = 0;

int ConfiguraBalanca(int balanca, void *janela)
{
    anotar("PcScale.txt", "ConfiguraBalanca %d\n", balanca);
    return 1;
}

int InicializaLeitura(int balanca)
{
    anotar("PcScale.txt", "InicializaLeitura %d\n", balanca);
    return 1;
}

double ObtemInformacao(int balanca, int campo)
{
    anotar("PcScale.txt", "ObtemInformacao %d\n", campo);
    return campo == 0 ? 1.25 : campo == 1 ? precoFilizola : campo == 2 ? 1.25 * precoFilizola : 0;
}

int FinalizaLeitura(int balanca)
{
    anotar("PcScale.txt", "FinalizaLeitura %d\n", balanca);
    return 1;
}

int EnviaPrecoCS(int balanca, double preco)
{
    precoFilizola = preco;
    anotar("PcScale.txt", "EnviaPrecoCS %d\n", (int)(preco * 100 + 0.5));
    return 1;
}

int ExibeMsgErro(void *janela)
{
    anotar("PcScale.txt", "ExibeMsgErro\n");
    return 1;
}

/* dllsat.dll e GERSAT.dll (SAT): cada função devolve "sessão|código|mensagem||" num texto da
 * biblioteca, que a chamada seguinte reaproveita; a venda e o cancelamento devolvem também o que
 * receberam. */

static char respostaSat[4096];

static char *responderSat(int sessao, const char *codigo, const char *mensagem, const char *dados)
{
    snprintf(respostaSat, sizeof respostaSat, "%d|%s|%s||%s", sessao, codigo, mensagem, dados);
    return respostaSat;
}

char *AtivarSAT(int sessao, int subComando, const char *codigo, const char *cnpj, int uf)
{
    return responderSat(sessao, "04000", "Ativado corretamente", cnpj);
}

char *ComunicarCertificadoICPBRASIL(int sessao, const char *codigo, const char *certificado)
{
    return responderSat(sessao, "05000", "Certificado transmitido com sucesso", "");
}

char *EnviarDadosVenda(int sessao, const char *codigo, const char *dadosVenda)
{
    return responderSat(sessao, "06000", "Emitido com sucesso", dadosVenda);
}

char *CancelarUltimaVenda(int sessao, const char *codigo, const char *chave, const char *dadosCancelamento)
{
    return responderSat(sessao, "07000", "Cupom cancelado com sucesso", chave);
}

char *ConsultarSAT(int sessao)
{
    return responderSat(sessao, "08000", "SAT em operacao", "");
}

char *TesteFimAFim(int sessao, const char *codigo, const char *dadosVenda)
{
    return responderSat(sessao, "09000", "Emitido com sucesso em modo de teste", dadosVenda);
}

char *ConsultarStatusOperacional(int sessao, const char *codigo)
{
    return responderSat(sessao, "10000", "Resposta com sucesso", "");
}

char *ConsultarNumeroSessao(int sessao, const char *codigo, int sessaoConsultada)
{
    char consultada[16];
    snprintf(consultada, sizeof consultada, "%d", sessaoConsultada);
    return responderSat(sessao, "11000", "Sessao consultada", consultada);
}

char *ConfigurarInterfaceDeRede(int sessao, const char *codigo, const char *dadosConfiguracao)
{
    return responderSat(sessao, "12000", "Rede configurada com sucesso", "");
}

char *AssociarAssinatura(int sessao, const char *codigo, const char *cnpj, const char *assinatura)
{
    return responderSat(sessao, "13000", "Assinatura do AC registrada", cnpj);
}

char *ExtrairLogs(int sessao, const char *codigo)
{
    return responderSat(sessao, "15000", "Transferencia completa", "");
}

char *BloquearSAT(int sessao, const char *codigo)
{
    return responderSat(sessao, "16000", "Equipamento SAT bloqueado com sucesso", "");
}

char *DesbloquearSAT(int sessao, const char *codigo)
{
    return responderSat(sessao, "17000", "Equipamento SAT desbloqueado com sucesso", "");
}

char *TrocarCodigoDeAtivacao(int sessao, const char *codigo, int opcao, const char *novoCodigo, const char *confirmacao)
{
    if (strcmp(novoCodigo, confirmacao) != 0)
        return responderSat(sessao, "18002", "Codigo de ativacao e confirmacao diferentes", "");
    return responderSat(sessao, "18000", "Codigo de ativacao alterado com sucesso", "");
}

char *AtualizarSoftwareSAT(int sessao, const char *codigo)
{
    return responderSat(sessao, "14000", "Software atualizado com sucesso", "");
}

char *VersaoDllGerSAT(void)
{
    snprintf(respostaSat, sizeof respostaSat, "stand-in 1.0");
    return respostaSat;
}

/* Winppla.dll (impressora de etiquetas Argox): uma impressora USB; o que se manda imprimir fica
 * em Winppla.txt, uma linha por chamada: TEXTO x y tamanho fonte nome dado, BARRAS x y tipo
 * altura dado, IMPRIMIR cópias, e as de abrir, configurar, limpar e fechar. */

static const char nomeArgox[] = "Argox OS-214 plus";
static const char caminhoArgox[] = "/dev/usb/lp0";

char *A_Get_DLL_Version(int mostrar)
{
    return "stand-in 1.0";
}

int A_GetUSBBufferLen(void)
{
    return (int)sizeof nomeArgox;
}

int A_EnumUSB(char *lista)
{
    strcpy(lista, nomeArgox);
    return 0;
}

int A_GetUSBDeviceInfo(int porta, char *nome, int *tamNome, char *caminho, int *tamCaminho)
{
    if (porta != 1)
        return 1;
    *tamNome = (int)strlen(nomeArgox);
    memcpy(nome, nomeArgox, (size_t)*tamNome);
    *tamCaminho = (int)strlen(caminhoArgox);
    memcpy(caminho, caminhoArgox, (size_t)*tamCaminho);
    return 0;
}

int A_CreatePrn(int selecao, const char *caminho)
{
    anotar("Winppla.txt", "ABRIR %d %s\n", selecao, caminho);
    return strcmp(caminho, caminhoArgox) == 0 ? 0 : 1;
}

int A_CreateUSBPort(int porta)
{
    return porta == 1 ? 0 : 1;
}

int A_WriteData(int imediato, const char *dados, int tamanho)
{
    return 0;
}

int A_ReadData(char *dados, int tamanho, int espera)
{
    return 0;
}

int A_Set_DebugDialog(int ativo)
{
    return 0;
}

int A_Set_Unit(char unidade)
{
    anotar("Winppla.txt", "UNIDADE %c\n", unidade);
    return 0;
}

int A_Set_Syssetting(int transferencia, int corte, int comprimento, int zero, int pausa)
{
    return 0;
}

int A_Set_Darkness(int intensidade)
{
    anotar("Winppla.txt", "INTENSIDADE %d\n", intensidade);
    return 0;
}

void A_Clear_Memory(void)
{
    anotar("Winppla.txt", "LIMPAR\n");
}

void A_ClosePrn(void)
{
    anotar("Winppla.txt", "FECHAR\n");
}

int A_Prn_Text_TrueType(int x, int y, int tamanho, const char *fonte, int giro, int peso, int italico, int sublinhado, int riscado, const char *nome, const char *dado, int memoria)
{
    anotar("Winppla.txt", "TEXTO %d %d %d %s %s %s\n", x, y, tamanho, fonte, nome, dado);
    return 0;
}

int A_Prn_Barcode(int x, int y, int giro, char tipo, int estreita, int larga, int altura, char modo, int numerico, const char *dado)
{
    anotar("Winppla.txt", "BARRAS %d %d %c %d %s\n", x, y, tipo, altura, dado);
    return 0;
}

int A_Print_Out(int largura, int altura, int copias, int quantidade)
{
    anotar("Winppla.txt", "IMPRIMIR %d\n", copias);
    return 0;
}
