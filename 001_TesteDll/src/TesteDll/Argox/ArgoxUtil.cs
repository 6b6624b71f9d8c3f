/*
 * Drives a label printer through P/Invoke calls into a native printer library and prints rows of
 * up to three labels described in JSON. Every public method follows the same sequence: read the
 * library version, check that a USB printer is listed, read its device path, open it with
 * A_CreatePrn, apply fixed system settings and a darkness value, draw, print, and finish with
 * A_ClosePrn. LimparArgox only configures the printer and clears its image buffer.
 * ImprimirLinhaArgox prints one record. ImprimirAntesArgox opens and closes the port once per
 * record, while ImprimirArgox opens it once for a whole list and can shift the label columns. The
 * class keeps no fields besides constants, so each call has to open and close the port itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace TesteDll.Argox
{

    /// <summary>
    /// Holds only constants and private native declarations, so the four public static methods are
    /// the only entry points, and each one opens, configures and closes the printer port within a
    /// single call.
    /// </summary>
    public class ArgoxUtil
    {
        /// <summary>
        /// Win32 LoadImage flags: IMAGE_BITMAP asks for a bitmap, and LR_LOADFROMFILE makes
        /// lpszName a file path instead of a resource name.
        /// </summary>
        private const uint IMAGE_BITMAP = 0x0;
        private const uint LR_LOADFROMFILE = 0x0010;
        private const string szSavePath = "C:\\Argox";
        private const string szSaveFile = "C:\\Argox\\PPLA_Example.Prn";
        private const string sznop1 = "nop_front\r\n";
        private const string sznop2 = "nop_middle\r\n";

        /// <summary>
        /// CharSet.Auto marshals lpszName as UTF-16 on current Windows. SetLastError lets the
        /// reason for a failed load be read with Marshal.GetLastWin32Error. A non-zero result is a
        /// GDI handle, an HBITMAP when uType is IMAGE_BITMAP. That is the kind of handle
        /// A_Get_Graphic_ColorBMP_HBitmap takes as hbm, and it stays allocated until it is passed
        /// to DeleteObject.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadImage(IntPtr hinst, string lpszName, uint uType, int cxDesired, int cyDesired, uint fuLoad);
        /// <summary>
        /// Frees a GDI object, such as the bitmap handle returned by LoadImage. Win32 returns
        /// nonzero on success and zero on failure.
        /// </summary>
        [DllImport("Gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int DeleteObject(IntPtr ho);

        /// <summary>
        /// None of the native printer imports set CharSet, so each string argument is marshalled as
        /// an ANSI, NUL-terminated copy, and each char crosses as a single ANSI byte. Characters
        /// outside the system code page cannot pass intact through these string parameters. The DLL
        /// is resolved on the first call to any of these imports, so if it is missing, a
        /// DllNotFoundException appears at that call rather than when the class loads.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern int
        A_Bar2d_Maxi(
            int x,
            int y,
            int primary,
            int secondary,
            int country,
            int service,
            char mode,
            int numeric,
            String data
        );

        /// <summary>
        /// Takes the same arguments as A_Bar2d_Maxi, with an extra ori rotation argument inserted
        /// after y. The PDF417 pair below follows the same pattern.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern int
        A_Bar2d_Maxi_Ori(
            int x,
            int y,
            int ori,
            int primary,
            int secondary,
            int country,
            int service,
            char mode,
            int numeric,
            String data
        );

        /// <summary>
        /// The two char parameters, normal and mode, each cross as one ANSI byte, so only
        /// single-byte letters such as 'n', 'A', 'N' or 'H' arrive unchanged.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern int
        A_Bar2d_PDF417(
            int x,
            int y,
            int narrow,		//width of narrow elemnt, 1 dot=1
            int width,		//width of wide element, 1 dot=1
            char normal,		//normal=‘n’
            int security,		//Security’ ss level’ 0 – dft ’1-8
            int aspect,		//width aspect=2 => 1 line=2dot
            int row,		//Rows’ Redundant row numbers’ 0 – 90’ 0=automatically
            int column,	//Columns’ code words per line’ 2-40
            char mode,			// modeL’A’-ASCII’N’-Number’H’- Hex m
            int numeric, 		//定位格式錯誤校正使用 0
            String data
        );

        [DllImport("Winppla.dll")]
        private static extern int
        A_Bar2d_PDF417_Ori(
            int x,
            int y,
            int ori,
            int narrow,		//width of narrow elemnt, 1 dot=1
            int width,		//width of wide element, 1 dot=1
            char normal,		//normal=‘n’
            int security,		//Security’ ss level’ 0 – dft ’1-8
            int aspect,		//width aspect=2 => 1 line=2dot
            int row,		//Rows’ Redundant row numbers’ 0 – 90’ 0=automatically
            int column,	//Columns’ code words per line’ 2-40
            char mode,			// modeL’A’-ASCII’N’-Number’H’- Hex m
            int numeric, 		//定位格式錯誤校正使用 0
            String data
        );

        /// <summary>
        /// Rotation is passed here as a plain argument in the third slot, where the PDF417 and Maxi
        /// calls need a separate _Ori overload.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern int
        A_Bar2d_DataMatrix(
            int x,
            int y,
            int rotation,	//Rotation 0, 90, 180, 270:
            int hor_mul,		//Horizontal Multiplier 2 – 10
            int ver_mul,		//Vertical Multiplier 2-10
            int ECC,			//ECC Mode 0,50,80,100,140,200
            int data_format,	//Data Format:0,1,2’0 ;auto, 1 ;ascii byte, 2 ;ascii decimalum
            int num_rows,	//number of rows 10 – 120, ;0: automatically
            int num_col,		//number of columns 10 – 120, ,0: automatically
            char mode,			// modeL’A’-ASCII’N’-Number’H’- Hex m
            int numeric, 		//定位格式錯誤校正使用 0
            String data
        );

        /// <summary>
        /// Called by LimparArgox, ImprimirAntesArgox and ImprimirArgox after the port is opened and
        /// configured, and before any drawing call.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern void A_Clear_Memory();

        /// <summary>
        /// Every success path in this class ends with this call. The early returns taken when the
        /// printer is not listed or fails to open do not reach it.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern void A_ClosePrn();

        /// <summary>
        /// Callers pass selection 12 together with the device path returned by A_GetUSBDeviceInfo,
        /// decoded as ASCII. They treat any nonzero return as a failure to open.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32 
            A_CreatePrn(int selection, string filename);

        [DllImport("Winppla.dll")]
        private static extern int A_Del_Graphic(int mem_mode, string graphic);

        [DllImport("Winppla.dll")]
        private static extern int 
            A_Draw_Box(         
            char mode,
            int x,		// Horizontal Start Position
            int y,		// Vertical Start Position
            int width,	// Width of the box
            int height,	// Height of the box
            int top,		// Thickness of Top line, (from 1 to 32)
            int side	// Thickness of left and right line, (from 1 to 32)
        );

        [DllImport("Winppla.dll")]
        private static extern int
            A_Draw_Line(
            char mode,
            int x,		// H Start Position
            int y,		// V Start Position
            int width,	// Width of the box
            int height	// Height of the box
        );

        [DllImport("Winppla.dll")]
        private static extern void A_Feed_Label();

        /// <summary>
        /// Returns a pointer to a NUL-terminated string, which callers copy into a managed string
        /// with Marshal.PtrToStringAnsi. nShowMessage is passed as 0 everywhere in this class.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern IntPtr A_Get_DLL_Version(int nShowMessage);

        [DllImport("Winppla.dll")]
        private static extern int A_Get_DLL_VersionA(int nShowMessage);

        [DllImport("Winppla.dll")]
        private static extern Int32 
            A_Get_Graphic(
            int x, 
            int y, 
            int mem_mode, 
            char format, 
            string filename
        );

        /// <summary>
        /// format is a single char and filename an ANSI path, so the filename must be representable
        /// in the system code page.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Get_Graphic_ColorBMP(
            int x, 
            int y, 
            int mem_mode, 
            char format, 
            string filename);

        //For TPH-4406TF 彩色單色二合為一功能
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Get_Graphic_ColorBMPEx(
            int x,
            int y,
            int nWidth,
            int nHeight,
            int rotate,
            int mem_mode,
            char format,
            string id_name,
            string filename);

        /// <summary>
        /// The same placement arguments as A_Get_Graphic_ColorBMPEx, but the image comes from an
        /// in-memory bitmap handle instead of a file name.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Get_Graphic_ColorBMP_HBitmap(
            int x,
            int y,
            int nWidth,
            int nHeight,
            int rotate,
            int mem_mode,
            char format,
            string id_name,
            IntPtr hbm);

        [DllImport("Winppla.dll")]
        private static extern Int32 
            A_Initial_Setting(
            int Type, 
            string Source);

        // For TPH-4406TF 支援USBHOST
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_WriteData(int IsImmediate, Byte[] pbuf, int length);

        /// <summary>
        /// pbuf is filled in place: a byte[] of blittable bytes is pinned for the call, so whatever
        /// the native side writes is visible in the caller's array. length must not exceed the
        /// array size. dwTimeoutms is a wait time in milliseconds.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_ReadData(Byte[] pbuf, int length, int dwTimeoutms);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Load_Graphic(int x, int y, string graphic_name);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Open_ChineseFont(string path);

        /// <summary>
        /// Like A_Print_Out, but adds the name of a stored form, which pairs with the form_name
        /// given to A_Set_Form.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Print_Form(	
            int width,
            int height,
            int copies,
            int amount,
            string form_name
        );

        /// <summary>
        /// The printing methods pass 1 and 1 for width and height, the record's quantidade as
        /// copies, and 1 as amount.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Print_Out(
            int width,
            int height,
            int copies,
            int amount);


        /// <summary>
        /// Every caller here uses ori 1, type 'D', narrow and width 0, height 20, mode 'N' and
        /// numeric 0, varying only x, y and data.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Prn_Barcode(
            int x, 
            int y, 
            int ori, 
            char type,
            int narrow, 
            int width, 
            int height, 
            char mode, 
            int numeric, 
            string data);

        /// <summary>
        /// A font-based text call. The printing methods use the TrueType variant below instead, so
        /// nothing in this class calls it.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Prn_Text(  		
            int x,
            int y,
            int ori,
            int font,
            int type,
            int hor_factor,
            int ver_factor,
            char mode,
            int numeric,
            string data
        );

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Prn_Text_Chinese(
            int x, 
            int y, 
            int fonttype, 
            string id_name, 
            string data, 
            int mem_mode);

        /// <summary>
        /// Each call draws its text as a named graphic. Callers build id_name from a field prefix
        /// plus the record index. FSize is 28 for the value line and 20 or 22 for the two text
        /// lines. Every caller passes Fspin 1 and weight 400.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Prn_Text_TrueType(
            int x,		//水平坐標
            int y,		//垂直坐標
            int FSize,	//文字的長또?
            string FType,	//文字名稱ex"Times new roman"
            int Fspin,	//文字旋轉角度  0.90.180.270度
            int FWeight, //文字線條粗細
            int FItalic,  //是否使用斜體字? 0/1
            int FUnline,  //是否使用底線? 0/1
            int FStrikeOut,//是否使用刪除線? 0/1
            string id_name,	//圖檔名稱  最多8個字母
            string data,			//文字資料
            int mem_mode		//記憶體方式  1.DRAM  2.FLASH
        );
        //變寬體
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Prn_Text_TrueType_W(
            int x, 
            int y, 
            int FHeight, 
            int FWidth, 
            string FType, 
            int Fspin, 
            int FWeight, 
            int FItalic,
            int FUnline, 
            int FStrikeOut, 
            string id_name, 
            string data, 
            int mem_mode);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Backfeed(int back);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_BMPSave(int nSave, string pstrBMPFName);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Cutting(int cutting);

        /// <summary>
        /// Takes the heat level. LimparArgox passes a fixed 8; the printing methods pass their
        /// intensidade argument unchanged, with no range check on the managed side.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Darkness(int heat);

        /// <summary>
        /// Called with 1 by every public method right after the port opens.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_DebugDialog(int nEnable);

        /// <summary>
        /// rate is a single char that crosses as one ANSI byte.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Feed(char rate);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Form(string formfile, string form_name, int mem_mode);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Margin(int position, int margin);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Prncomport(int baud, int parity, int data, int stop);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Prncomport_PC(
            int nBaudRate,
            int nByteSize,
            int nParity,
            int nStopBits,
            int nDsr,
            int nCts,
            int nXonXoff);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Sensor_Mode(char type, int continuous);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Speed(char speed);

        /// <summary>
        /// Every public method passes (1, 0, 0, 0, 0) for transfer, cut_peel, length, zero and
        /// pause, in that order.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Syssetting(
            int transfer,
            int cut_peel,
            int length,
            int zero,
            int pause
            );

        /// <summary>
        /// Receives a single char code. Every public method passes 'n' here before any drawing
        /// call.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_Unit(char unit);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_Set_Gap(int gap);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_Set_Logic(int logic);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_Set_ProcessDlg(int nShow);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_Set_ErrorDlg(int nShow);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_Set_LabelVer(int centiInch);

        /// <summary>
        /// Callers add 1 to the result and require the sum to exceed 1, which means this must
        /// return a positive value. A result of 0 or less takes the 'printer not found' path.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
           A_GetUSBBufferLen();

        /// <summary>
        /// buf is pinned and written in place. Callers pass a 128-byte array.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
           A_EnumUSB(byte[] buf);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_CreateUSBPort(int nPort);


        /// <summary>
        /// A general port opener that takes both a port type and a port number. The methods in this
        /// class use A_CreatePrn instead.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
           A_CreatePort(int nPortType, int nPort, string filename);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_Clear_MemoryEx(int nMode);

        [DllImport("Winppla.dll")]
        private static extern void
           A_Set_Mirror();

        /// <summary>
        /// data1 and data2 are two separate ANSI strings. Per the comments beside them, the second
        /// carries the extra text used by the composite symbol.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Bar2d_RSS(
            int x,
            int y,
            int ori,		//Rotation
            int ratio,	//Ratio
            int height,	//Height
            char rtype, //Symbol Type
            int mult,		//Separator Height,
            int seg,		//RSS-Exp : Segment
            String data1, //Read data
            String data2 // OCR data in [MicroPDF-417]
            );

        /// <summary>
        /// mult is declared as a char even though its comment gives a numeric range, so the value
        /// crosses as one byte with that character's code.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Bar2d_QR_M(
            int x,
            int y,
            int ori,
            char mult, //Cell Width (1 - 10)
            int value,
            int model, //Model(1:Model1,2:Model2,3:Micro QR)
            char error, //Error Level(L,M,Q,H)
            int mask, //Mask Value (0 - 7)
            char dinput, //Data Input Mode
            char mode, //Code Character Set (A - ASCII, N - Number, H - Hex)
            int numeric, //Enable or Disable User Def. Format Character
            String data
            );

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Bar2d_QR_A(
            int x,
            int y,
            int ori,
            char mult, //Cell Width (1 - 10)
            int value,
            char mode, //Code Character Set (A - ASCII, N - Number, H - Hex)
            int numeric, //Enable or Disable User Def. Format Character
            String data
            );

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_GetNetPrinterBufferLen();

        /// <summary>
        /// Network counterpart of A_GetUSBBufferLen, A_EnumUSB and A_CreateUSBPort, and also takes
        /// a caller-supplied byte buffer that is written in place.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
           A_EnumNetPrinter(byte[] buf);

        [DllImport("Winppla.dll")]
        private static extern Int32
           A_CreateNetPort(int nPort);

        //For TPH-4406TF
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Prn_Text_TrueType_Uni(
            int x,		//水平坐標
            int y,		//垂直坐標
            int FSize,	//文字的長度
            string FType,	//文字名稱ex"Times new roman"
            int Fspin,	//文字旋轉角度  0.90.180.270度
            int FWeight, //文字線條粗細
            int FItalic,  //是否使用斜體字? 0/1
            int FUnline,  //是否使用底線? 0/1
            int FStrikeOut,//是否使用刪除線? 0/1
            string id_name,	//圖檔名稱  最多8個字母
            byte[] data,			//Unicode文字資料
            int format,			//Unicode格式：1 -- UTF-8；2 --UTF-16 (default)
            int mem_mode		//記憶體方式  1.DRAM  2.FLASH
        );

        /// <summary>
        /// The text goes in as raw bytes rather than a string, so the caller must encode it first,
        /// for example with Encoding.UTF8 or Encoding.BigEndianUnicode, to match format. This
        /// avoids the ANSI-only limit of the string-based TrueType calls.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Prn_Text_TrueType_UniB(
            int x,		//水平坐標
            int y,		//垂直坐標
            int FSize,	//文字的長度
            string FType,	//文字名稱ex"Times new roman"
            int Fspin,	//文字旋轉角度  0.90.180.270度
            int FWeight, //文字線條粗細
            int FItalic,  //是否使用斜體字? 0/1
            int FUnline,  //是否使用底線? 0/1
            int FStrikeOut,//是否使用刪除線? 0/1
            string id_name,	//圖檔名稱  最多8個字母
            byte[] data,			//Unicode文字資料
            int format,			//Unicode格式：1 -- UTF-8；2 --UTF-16BE (default)
            int mem_mode		//記憶體方式  1.DRAM  2.FLASH
        );


        /// <summary>
        /// pDeviceName and pDevicePath are caller buffers written in place. Because the two lengths
        /// are out parameters, the native side sets them. Callers then use these values as byte
        /// counts for Encoding.ASCII.GetString, so a reported length larger than the 128-byte
        /// buffer makes GetString throw.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern int A_GetUSBDeviceInfo(
            int nPort,
           Byte[] pDeviceName,
           out int pDeviceNameLen,
           Byte[] pDevicePath,
           out int pDevicePathLen);

        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Set_EncryptionKey(string encryptionKey);

        /// <summary>
        /// Both keys cross as ANSI strings. dwTimeoutms is a wait time in milliseconds.
        /// </summary>
        [DllImport("Winppla.dll")]
        private static extern Int32
            A_Check_EncryptionKey(string decodeKey, string encryptionKey, int dwTimeoutms);

        /// <summary>
        /// Opens the first USB printer, applies the standard system settings with darkness fixed at
        /// 8, clears the image buffer, and closes the port without printing anything. It shows a
        /// message box and returns early if no printer is listed or the port cannot be opened.
        /// </summary>
        public static void LimparArgox()
        {
            int ret;
            int nPort;
            // A 128-byte buffer passed to A_EnumUSB, which writes into it.
            Byte[] msginfo = new Byte[128];
            String strMsgInfo;
            IntPtr ptrDllVer;
            // ASCII decoding turns the device name and path bytes into strings. In .NET, any byte
            // above 0x7F decodes as '?'.
            var type_ascii = System.Text.Encoding.ASCII;
            var type_unicode = System.Text.Encoding.Unicode;

            // The version is read before the presence check so that it can be included in the
            // message shown when no printer is found.
            ptrDllVer = A_Get_DLL_Version(0);
            // Presence test: if the call returns 0, ret is 1 and fails the > 1 check below; if it
            // returns 3, ret is 4 and the code continues. ret is then reused to hold the open
            // result.
            ret = A_GetUSBBufferLen() + 1;

            strMsgInfo = "DLL ";
            strMsgInfo += Marshal.PtrToStringAnsi(ptrDllVer);
            strMsgInfo += "\r\n";

            if (ret > 1)
            {
                // The start values match the 128-byte buffers. A_GetUSBDeviceInfo replaces both
                // through its out parameters with the actual byte counts.
                int lenName = 128;
                int lenPath = 128;
                byte[] DeviceName = new byte[lenName];
                byte[] DevicePath = new byte[lenPath];

                // Enumeration runs first, then only device number 1 is queried, so its name and
                // path decide which printer gets opened.
                A_EnumUSB(msginfo);
                A_GetUSBDeviceInfo(1, DeviceName, out lenName, DevicePath, out lenPath);

                // nPort selects how the device is opened: 1 opens the device path with
                // A_CreatePrn, and any other value uses A_CreateUSBPort.
                nPort = 1; // Prn-USB
                if (1 == nPort)//USB Printer use Prn-Printer
                {
                    //Create Prn-USB
                    ret = A_CreatePrn(12, type_ascii.GetString(DevicePath, 0, lenPath));
                }
                else//USB Host use USB-Port
                {
                    //Create USB-Port
                    ret = A_CreateUSBPort(1);
                }

                // Any nonzero result means the port did not open, so the method returns without
                // configuring the printer or calling A_ClosePrn.
                if (ret != 0)
                {
                    MessageBox.Show("Dificuldade ao abrir USB");
                    return;
                }

                // Example: if the device reports a 10-byte name and a 40-byte path, exactly 10 and
                // 40 bytes are decoded here, because the counts come from the device-info call
                // rather than the buffer size.
                strMsgInfo += "Open USB:\r\nDevice name: ";
                strMsgInfo += type_ascii.GetString(DeviceName, 0, lenName);
                strMsgInfo += "\r\nDevice path: ";
                strMsgInfo += type_ascii.GetString(DevicePath, 0, lenPath);

                //Check encryption key 
                if (2 == nPort) //USB Printer don't support A_Check_EncryptionKey
                {
                    msginfo[0] = 0x01;
                    msginfo[1] = 0x46;
                    msginfo[2] = 0x0d;
                    msginfo[3] = 0x0a;

                    A_WriteData(1, msginfo, 4);

                    ret = A_ReadData(msginfo, 2, 1000);
                }
            }
            else
            {
                // Shown when the presence test fails. The text includes the DLL version line built
                // above.
                MessageBox.Show("Impressora ARGOX não encontrada\n\n" + strMsgInfo);
                return;
            }

            if (ret != 0) return;

            // The same configuration order used by the printing methods: debug dialog, unit,
            // system settings, darkness, then clearing the buffer, all while the port is open.
            A_Set_DebugDialog(1);
            A_Set_Unit('n');					//Set coordinate type to metric
            //[Speed *] [Darkness] [Distance] [Width]
            A_Set_Syssetting(1, 0, 0, 0, 0);
            // Darkness is fixed at 8 here, whereas the printing methods take it from intensidade.
            A_Set_Darkness(8);
            A_Clear_Memory();                   // Clear the image buffer

            A_ClosePrn();						//Close printer and release the port
        }

        /// <summary>
        /// Prints a single record. texto is one JSON object, not an array, mapped onto
        /// ImprimirArgoxFormatadoDado. Up to three labels are laid out side by side at x = 13, 153
        /// and 296 and printed quantidade times. The method then blocks for five seconds.
        /// </summary>
        public static void ImprimirLinhaArgox(string texto, int intensidade)
        {
            // Null or empty input returns before the printer is touched.
            if (string.IsNullOrEmpty(texto))
            {
                return;
            }

            // Deserialization runs before the port opens, so malformed JSON throws a
            // Newtonsoft.Json exception while no port is open yet.
            var dado = JsonConvert.DeserializeObject<ImprimirArgoxFormatadoDado>(texto);

            // i stays 0 in this method, so etBarcode is "0" and the graphic names become "AA0",
            // "A0", "B0", "AA20", "bb20" and so on.
            int i = 0;
            string etBarcode = i.ToString();
            int ret;
            int nPort;
            Byte[] msginfo = new Byte[128];
            String strMsgInfo;
            IntPtr ptrDllVer;
            var type_ascii = System.Text.Encoding.ASCII;
            var type_unicode = System.Text.Encoding.Unicode;



            ptrDllVer = A_Get_DLL_Version(0);
            // Same presence test as LimparArgox: adding 1 means any positive count passes the
            // check below.
            ret = A_GetUSBBufferLen() + 1;

            strMsgInfo = "DLL ";
            strMsgInfo += Marshal.PtrToStringAnsi(ptrDllVer);
            strMsgInfo += "\r\n";

            int quantity;

            if (ret > 1)
            {
                int lenName = 128;
                int lenPath = 128;
                byte[] DeviceName = new byte[lenName];
                byte[] DevicePath = new byte[lenPath];

                A_EnumUSB(msginfo);
                // Only device 1 is queried. Its reported path length sets how many bytes of
                // DevicePath become the port name.
                A_GetUSBDeviceInfo(1, DeviceName, out lenName, DevicePath, out lenPath);

                nPort = 1; // Prn-USB
                if (1 == nPort)//USB Printer use Prn-Printer
                {
                    //Create Prn-USB
                    ret = A_CreatePrn(12, type_ascii.GetString(DevicePath, 0, lenPath));
                }
                else//USB Host use USB-Port
                {
                    //Create USB-Port
                    ret = A_CreateUSBPort(1);
                }

                // A failed open shows a message and returns before any drawing, so no label is
                // produced.
                if (ret != 0)
                {
                    MessageBox.Show("Dificuldade ao abrir USB");
                    return;
                }

                strMsgInfo += "Open USB:\r\nDevice name: ";
                strMsgInfo += type_ascii.GetString(DeviceName, 0, lenName);
                strMsgInfo += "\r\nDevice path: ";
                strMsgInfo += type_ascii.GetString(DevicePath, 0, lenPath);

                //Check encryption key 
                if (2 == nPort) //USB Printer don't support A_Check_EncryptionKey
                {
                    msginfo[0] = 0x01;
                    msginfo[1] = 0x46;
                    msginfo[2] = 0x0d;
                    msginfo[3] = 0x0a;

                    A_WriteData(1, msginfo, 4);

                    ret = A_ReadData(msginfo, 2, 1000);
                }
            }
            else
            {
                MessageBox.Show("Impressora ARGOX não encontrada\n\n" + strMsgInfo);
                return;
            }

            if (ret != 0) return;

            A_Set_DebugDialog(1);
            A_Set_Unit('n');					//Set coordinate type to metric
            //[Speed *] [Darkness] [Distance] [Width]
            A_Set_Syssetting(1, 0, 0, 0, 0);
            // Darkness is taken directly from intensidade, unlike the fixed 8 in LimparArgox.
            A_Set_Darkness(intensidade);

            // Column 1 (x = 13) is printed only when et1_valor is set. If it is empty, the barcode
            // and both text lines are skipped too, even when they have values.
            if (!string.IsNullOrEmpty(dado.et1_valor))
            {
                if (!string.IsNullOrEmpty(dado.et1_valor))
                {
                    //参数: x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                    A_Prn_Text_TrueType(13, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA" + etBarcode, dado.et1_valor, 1);
                }

                // The barcode starts at y = 23, below the value line at y = 5. The two text lines
                // follow at y = 55 and 65, ten units apart.
                if (!string.IsNullOrEmpty(dado.et1_codigoBarras))
                {
                    //参数： x,y,方向（0,90,180,270）,1（有无效果不知道）,窄宽,宽度值,高度值,条码格式[N-不需要任何检查位,A-可以使用之外位检查位,C-必须使用检查位],值
                    A_Prn_Barcode(13, 23, 1, 'D', 0, 0, 20, 'N', 0, dado.et1_codigoBarras);
                }

                if (!string.IsNullOrEmpty(dado.et1_texto2))
                {
                    //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                    A_Prn_Text_TrueType(13, 55, 20, "Courier New", 1, 400, 0, 0, 0, "A" + etBarcode, dado.et1_texto2, 1);
                }

                if (!string.IsNullOrEmpty(dado.et1_texto1))
                {
                    A_Prn_Text_TrueType(13, 65, 20, "Courier New", 1, 400, 0, 0, 0, "B" + etBarcode, dado.et1_texto1, 1);
                }


            }

            // Column 2 repeats column 1's layout at x = 153, 140 units further right. Its graphic
            // names use the prefixes AA2, bb2 and cc2 so they differ from column 1's.
            if (!string.IsNullOrEmpty(dado.et2_valor))
            {
                if (!string.IsNullOrEmpty(dado.et2_valor))
                {
                    //参数: x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                    A_Prn_Text_TrueType(153, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA2" + etBarcode, dado.et2_valor, 1);
                }

                if (!string.IsNullOrEmpty(dado.et2_codigoBarras))
                {
                    //参数： x,y,方向（0,90,180,270）,1（有无效果不知道）,窄宽,宽度值,高度值,条码格式[N-不需要任何检查位,A-可以使用之外位检查位,C-必须使用检查位],值
                    A_Prn_Barcode(153, 23, 1, 'D', 0, 0, 20, 'N', 0, dado.et2_codigoBarras);
                }

                if (!string.IsNullOrEmpty(dado.et2_texto2))
                {
                    //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                    A_Prn_Text_TrueType(153, 55, 20, "Courier New", 1, 400, 0, 0, 0, "bb2" + etBarcode, dado.et2_texto2, 1);
                }

                if (!string.IsNullOrEmpty(dado.et2_texto1))
                {
                    A_Prn_Text_TrueType(153, 65, 20, "Courier New", 1, 400, 0, 0, 0, "cc2" + etBarcode, dado.et2_texto1, 1);
                }
            }

            // Column 3 sits at x = 296, 143 units past column 2. Its value line is drawn directly
            // inside the et3_valor check.
            if (!string.IsNullOrEmpty(dado.et3_valor))
            {
                //参数: x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                A_Prn_Text_TrueType(296, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA3" + etBarcode, dado.et3_valor, 1);
                if (!string.IsNullOrEmpty(dado.et3_codigoBarras))
                {
                    //参数： x,y,方向（0,90,180,270）,1（有无效果不知道）,窄宽,宽度值,高度值,条码格式[N-不需要任何检查位,A-可以使用之外位检查位,C-必须使用检查位],值
                    A_Prn_Barcode(296, 23, 1, 'D', 0, 0, 20, 'N', 0, dado.et3_codigoBarras);
                }

                if (!string.IsNullOrEmpty(dado.et3_texto2))
                {
                    //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                    A_Prn_Text_TrueType(296, 55, 20, "Courier New", 1, 400, 0, 0, 0, "bb3" + etBarcode, dado.et3_texto2, 1);
                }

                if (!string.IsNullOrEmpty(dado.et3_texto1))
                {
                    A_Prn_Text_TrueType(296, 65, 20, "Courier New", 1, 400, 0, 0, 0, "cc3" + etBarcode, dado.et3_texto1, 1);
                }

            }

            // Convert.ToInt32 turns quantidade into the copy count. A value it cannot convert
            // throws here, after the drawing calls have already run and before the port is closed.
            quantity = Convert.ToInt32(dado.quantidade);
            // quantity is passed as the copies argument; width, height and amount stay at 1.
            A_Print_Out(1, 1, quantity, 1);       // Print the etiqueta E34 DataLogic continuous stock; 1 ; quantidade de etiquetas

            A_ClosePrn();						//Close printer and release the port

            // Blocks the calling thread for 5000 ms after the port closes, so each call that gets
            // this far takes at least five seconds. On a UI thread, the window stops responding
            // for that time.
            Thread.Sleep(5000);
            i++;
        }

        /// <summary>
        /// Prints a JSON array of records and runs the whole sequence for each record: open,
        /// configure, clear, draw, print, close. If a later record cannot find or open the printer,
        /// the method returns at once; records already printed stay printed, and the remaining ones
        /// are skipped.
        /// </summary>
        public static void ImprimirAntesArgox(string texto, int intensidade)
        {
            if (string.IsNullOrEmpty(texto))
            {
                return;
            }

            // An empty array means the loop never runs, so the printer is never touched.
            List<ImprimirArgoxFormatadoDado> dados = JsonConvert.DeserializeObject<List<ImprimirArgoxFormatadoDado>>(texto);

            int i = 0;

            foreach (var dado in dados)
            {
                // The index becomes the graphic-name suffix. Record 0 produces names such as "AA0"
                // and "bb20"; record 1 produces "AA1" and "bb21".
                string etBarcode = i.ToString();
                int ret;
                int nPort;
                Byte[] msginfo = new Byte[128];
                String strMsgInfo;
                IntPtr ptrDllVer;
                var type_ascii = System.Text.Encoding.ASCII;
                var type_unicode = System.Text.Encoding.Unicode;

                // Version and presence are queried again for every record, because the port is
                // closed at the end of each iteration.
                ptrDllVer = A_Get_DLL_Version(0);
                ret = A_GetUSBBufferLen() + 1;

                strMsgInfo = "DLL ";
                strMsgInfo += Marshal.PtrToStringAnsi(ptrDllVer);
                strMsgInfo += "\r\n";

                int quantity;

                if (ret > 1)
                {
                    int lenName = 128;
                    int lenPath = 128;
                    byte[] DeviceName = new byte[lenName];
                    byte[] DevicePath = new byte[lenPath];

                    A_EnumUSB(msginfo);
                    A_GetUSBDeviceInfo(1, DeviceName, out lenName, DevicePath, out lenPath);

                    nPort = 1; // Prn-USB
                    if (1 == nPort)//USB Printer use Prn-Printer
                    {
                        //Create Prn-USB
                        ret = A_CreatePrn(12, type_ascii.GetString(DevicePath, 0, lenPath));
                    }
                    else//USB Host use USB-Port
                    {
                        //Create USB-Port
                        ret = A_CreateUSBPort(1);
                    }

                    if (ret != 0)
                    {
                        // Returning here exits the whole method, not just this record.
                        MessageBox.Show("Dificuldade ao abrir USB");
                        return;
                    }

                    strMsgInfo += "Open USB:\r\nDevice name: ";
                    strMsgInfo += type_ascii.GetString(DeviceName, 0, lenName);
                    strMsgInfo += "\r\nDevice path: ";
                    strMsgInfo += type_ascii.GetString(DevicePath, 0, lenPath);

                    //Check encryption key 
                    if (2 == nPort) //USB Printer don't support A_Check_EncryptionKey
                    {
                        msginfo[0] = 0x01;
                        msginfo[1] = 0x46;
                        msginfo[2] = 0x0d;
                        msginfo[3] = 0x0a;

                        A_WriteData(1, msginfo, 4);

                        ret = A_ReadData(msginfo, 2, 1000);
                    }

                }
                else
                {
                    // A failed presence test on any record also ends the whole method.
                    MessageBox.Show("Impressora ARGOX não encontrada\n\n" + strMsgInfo);
                    return;
                }

                if (ret != 0) return;

                A_Set_DebugDialog(1);
                A_Set_Unit('n');					//Set coordinate type to metric
                //[Speed *] [Darkness] [Distance] [Width]
                A_Set_Syssetting(1, 0, 0, 0, 0);
                A_Set_Darkness(intensidade);

                // Called once per iteration, after the settings and before the record's first
                // drawing call.
                A_Clear_Memory();                   // Clear the image buffer

               

                // Same field rules as ImprimirLinhaArgox: the value gates the whole column, and
                // the columns sit at x = 13, 153 and 296 with rows at y = 5, 23, 55 and 65.
                if (!string.IsNullOrEmpty(dado.et1_valor))
                {
                    if (!string.IsNullOrEmpty(dado.et1_valor))
                    {
                        //參數: x,y,文字長度,字體名稱（系統）,文字方向（0,90,180,270）,粗體,斜體不支持,下劃線不支持,刪除不支持,圖片名稱，文字內容,圖片保存位置
                        A_Prn_Text_TrueType(13, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA" + etBarcode, dado.et1_valor, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et1_codigoBarras))
                    {
                        //參數： x,y,方向（0,90,180,270）,1（有無效果不知道）,窄寬,宽值,高值,條碼格式[N-不需要任何檢查位,A-可以使用之外檢查位,C-必須使用檢查位],值
                        A_Prn_Barcode(13, 23, 1, 'D', 0, 0, 20, 'N', 0, dado.et1_codigoBarras);
                    }

                    if (!string.IsNullOrEmpty(dado.et1_texto2))
                    {
                        //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                        A_Prn_Text_TrueType(13, 55, 20, "Courier New", 1, 400, 0, 0, 0, "A" + etBarcode, dado.et1_texto2, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et1_texto1))
                    {
                        A_Prn_Text_TrueType(13, 65, 20, "Courier New", 1, 400, 0, 0, 0, "B" + etBarcode, dado.et1_texto1, 1);
                    }
                }

                if (!string.IsNullOrEmpty(dado.et2_valor))
                {
                    if (!string.IsNullOrEmpty(dado.et2_valor))
                    {
                        //參數: x,y,文字長度,字體名稱（系統）,文字方向（0,90,180,270）,粗體,斜體不支持,下劃線不支持,刪除不支持,圖片名稱，文字內容,圖片保存位置
                        A_Prn_Text_TrueType(153, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA2" + etBarcode, dado.et2_valor, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et2_codigoBarras))
                    {
                        //參數： x,y,方向（0,90,180,270）,1（有無效果不知道）,窄寬,宽值,高值,條碼格式[N-不需要任何檢查位,A-可以使用之外檢查位,C-必須使用檢查位],值
                        A_Prn_Barcode(153, 23, 1, 'D', 0, 0, 20, 'N', 0, dado.et2_codigoBarras);
                    }

                    if (!string.IsNullOrEmpty(dado.et2_texto2))
                    {
                        //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                        A_Prn_Text_TrueType(153, 55, 20, "Courier New", 1, 400, 0, 0, 0, "bb2" + etBarcode, dado.et2_texto2, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et2_texto1))
                    {
                        A_Prn_Text_TrueType(153, 65, 20, "Courier New", 1, 400, 0, 0, 0, "cc2" + etBarcode, dado.et2_texto1, 1);
                    }
                }

                if (!string.IsNullOrEmpty(dado.et3_valor))
                {
                    //参数: x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                    A_Prn_Text_TrueType(296, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA3" + etBarcode, dado.et3_valor, 1);
                    if (!string.IsNullOrEmpty(dado.et3_codigoBarras))
                    {
                        //參數： x,y,方向（0,90,180,270）,1（有無效果不知道）,窄寬,宽值,高值,條碼格式[N-不需要任何檢查位,A-可以使用之外檢查位,C-必須使用檢查位],值
                        A_Prn_Barcode(296, 23, 1, 'D', 0, 0, 20, 'N', 0, dado.et3_codigoBarras);
                    }

                    if (!string.IsNullOrEmpty(dado.et3_texto2))
                    {
                        //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                        A_Prn_Text_TrueType(296, 55, 20, "Courier New", 1, 400, 0, 0, 0, "bb3" + etBarcode, dado.et3_texto2, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et3_texto1))
                    {
                        A_Prn_Text_TrueType(296, 65, 20, "Courier New", 1, 400, 0, 0, 0, "cc3" + etBarcode, dado.et3_texto1, 1);
                    }

                }

                // quantidade is converted for each record, so every record can request its own
                // number of copies.
                quantity = Convert.ToInt32(dado.quantidade);
                A_Print_Out(1, 1, quantity, 1);       // Print the etiqueta E34 DataLogic continuous stock; 1 ; quantidade de etiquetas
                // The port closes inside the loop, and the next record reopens it from scratch.
                A_ClosePrn();						//Close printer and release the port

                i++;
            }
        }

        /// <summary>
        /// Prints a JSON array of records within a single port session and returns the outcome. It
        /// returns false for null or empty input, when no printer is listed, or when the open
        /// fails, and true once every record has been sent. margem is added to the x of all three
        /// columns, while et2 and et3 add an extra offset to columns 2 and 3 only; negative values
        /// move a column left.
        /// </summary>
        public static bool ImprimirArgox(string texto, int intensidade, int margem, int et2, int et3)
        {
            if (string.IsNullOrEmpty(texto))
            {
                return false;
            }

            // Parsed before any printer call. An array with no elements still opens and closes the
            // port and returns true.
            List<ImprimirArgoxFormatadoDado> dados = JsonConvert.DeserializeObject<List<ImprimirArgoxFormatadoDado>>(texto);

            int i = 0;


            int ret;
            int nPort;
            Byte[] msginfo = new Byte[128];
            String strMsgInfo;
            IntPtr ptrDllVer;
            var type_ascii = System.Text.Encoding.ASCII;
            var type_unicode = System.Text.Encoding.Unicode;

            ptrDllVer = A_Get_DLL_Version(0);
            ret = A_GetUSBBufferLen() + 1;

            strMsgInfo = "DLL ";
            strMsgInfo += Marshal.PtrToStringAnsi(ptrDllVer);
            strMsgInfo += "\r\n";

            int quantity;

            // Same presence test as the other methods: A_GetUSBBufferLen must return a positive
            // value.
            if (ret > 1)
            {
                int lenName = 128;
                int lenPath = 128;
                byte[] DeviceName = new byte[lenName];
                byte[] DevicePath = new byte[lenPath];

                A_EnumUSB(msginfo);
                A_GetUSBDeviceInfo(1, DeviceName, out lenName, DevicePath, out lenPath);

                nPort = 1; // Prn-USB
                if (1 == nPort)//USB Printer use Prn-Printer
                {
                    //Create Prn-USB
                    ret = A_CreatePrn(12, type_ascii.GetString(DevicePath, 0, lenPath));
                }
                else//USB Host use USB-Port
                {
                    //Create USB-Port
                    ret = A_CreateUSBPort(1);
                }

                // A failed open returns false without reaching A_ClosePrn.
                if (ret != 0)
                {
                    MessageBox.Show("Dificuldade ao abrir USB");
                    return false;
                }

                strMsgInfo += "Open USB:\r\nDevice name: ";
                strMsgInfo += type_ascii.GetString(DeviceName, 0, lenName);
                strMsgInfo += "\r\nDevice path: ";
                strMsgInfo += type_ascii.GetString(DevicePath, 0, lenPath);

                //Check encryption key 
                if (2 == nPort) //USB Printer don't support A_Check_EncryptionKey
                {
                    msginfo[0] = 0x01;
                    msginfo[1] = 0x46;
                    msginfo[2] = 0x0d;
                    msginfo[3] = 0x0a;

                    A_WriteData(1, msginfo, 4);

                    ret = A_ReadData(msginfo, 2, 1000);
                }

            }
            else
            {
                MessageBox.Show("Impressora ARGOX não encontrada\n\n" + strMsgInfo);
                return false;
            }

            if (ret != 0)
            {
                return false;
            }

            // Configuration and A_Clear_Memory run once for the whole list, before the loop.
            // ImprimirAntesArgox repeats them for every record.
            A_Set_DebugDialog(1);
            A_Set_Unit('n');					//Set coordinate type to metric
            //[Speed *] [Darkness] [Distance] [Width]
            A_Set_Syssetting(1, 0, 0, 0, 0);
            A_Set_Darkness(intensidade);

            A_Clear_Memory();                   // Clear the image buffer

            foreach (var dado in dados)
            {
                // Only the index changes between records; the open port, the settings and the
                // darkness carry over.
                string etBarcode = i.ToString();

                if (!string.IsNullOrEmpty(dado.et1_valor))
                {
                    if (!string.IsNullOrEmpty(dado.et1_valor))
                    {
                        //參數: x,y,文字長度,字體名稱（系統）,文字方向（0,90,180,270）,粗體,斜體不支持,下劃線不支持,刪除不支持,圖片名稱，文字內容,圖片保存位置
                        A_Prn_Text_TrueType(13 + margem, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA" + etBarcode, dado.et1_valor, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et1_codigoBarras))
                    {
                        //參數： x,y,方向（0,90,180,270）,1（有無效果不知道）,窄寬,宽值,高值,條碼格式[N-不需要任何檢查位,A-可以使用之外檢查位,C-必須使用檢查位],值
                        A_Prn_Barcode(13 + margem, 20, 1, 'D', 0, 0, 20, 'N', 0, dado.et1_codigoBarras);
                    }

                    if (!string.IsNullOrEmpty(dado.et1_texto2))
                    {
                        //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                        A_Prn_Text_TrueType(13 + margem, 52, 22, "Courier New", 1, 400, 0, 0, 0, "A" + etBarcode, dado.et1_texto2, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et1_texto1))
                    {
                        A_Prn_Text_TrueType(13 + margem, 62, 22, "Courier New", 1, 400, 0, 0, 0, "B" + etBarcode, dado.et1_texto1, 1);
                    }
                }

                if (!string.IsNullOrEmpty(dado.et2_valor))
                {
                    if (!string.IsNullOrEmpty(dado.et2_valor))
                    {
                        //參數: x,y,文字長度,字體名稱（系統）,文字方向（0,90,180,270）,粗體,斜體不支持,下劃線不支持,刪除不支持,圖片名稱，文字內容,圖片保存位置
                        A_Prn_Text_TrueType(153 + margem + et2, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA2" + etBarcode, dado.et2_valor, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et2_codigoBarras))
                    {
                        //參數： x,y,方向（0,90,180,270）,1（有無效果不知道）,窄寬,宽值,高值,條碼格式[N-不需要任何檢查位,A-可以使用之外檢查位,C-必須使用檢查位],值
                        A_Prn_Barcode(153 + margem + et2, 20, 1, 'D', 0, 0, 20, 'N', 0, dado.et2_codigoBarras);
                    }

                    if (!string.IsNullOrEmpty(dado.et2_texto2))
                    {
                        //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                        A_Prn_Text_TrueType(153 + margem + et2, 52, 22, "Courier New", 1, 400, 0, 0, 0, "bb2" + etBarcode, dado.et2_texto2, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et2_texto1))
                    {
                        A_Prn_Text_TrueType(153 + margem + et2, 62, 22, "Courier New", 1, 400, 0, 0, 0, "cc2" + etBarcode, dado.et2_texto1, 1);
                    }
                }

                if (!string.IsNullOrEmpty(dado.et3_valor))
                {
                    //参数: x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                    A_Prn_Text_TrueType(296 + margem + et3, 5, 28, "Arial", 1, 400, 0, 0, 0, "AA3" + etBarcode, dado.et3_valor, 1);
                    if (!string.IsNullOrEmpty(dado.et3_codigoBarras))
                    {
                        //參數： x,y,方向（0,90,180,270）,1（有無效果不知道）,窄寬,宽值,高值,條碼格式[N-不需要任何檢查位,A-可以使用之外檢查位,C-必須使用檢查位],值
                        A_Prn_Barcode(296 + margem + et3, 20, 1, 'D', 0, 0, 20, 'N', 0, dado.et3_codigoBarras);
                    }

                    if (!string.IsNullOrEmpty(dado.et3_texto2))
                    {
                        //x,y,文字长度,字体名称（系统）,文字方向（0,90,180,270）,粗体,斜体不支持,下划线不支持,删除不支持,图片名称，文字内容,图片保存位置
                        A_Prn_Text_TrueType(296 + margem + et3, 52, 22, "Courier New", 1, 400, 0, 0, 0, "bb3" + etBarcode, dado.et3_texto2, 1);
                    }

                    if (!string.IsNullOrEmpty(dado.et3_texto1))
                    {
                        A_Prn_Text_TrueType(296 + margem + et3, 62, 22, "Courier New", 1, 400, 0, 0, 0, "cc3" + etBarcode, dado.et3_texto1, 1);
                    }
                }

                // A value that Convert.ToInt32 cannot handle throws out of the method, so no bool
                // is returned and A_ClosePrn is not reached.
                quantity = Convert.ToInt32(dado.quantidade);
                // Each record is sent as its own print of quantity copies before the next record's
                // fields are drawn.
                A_Print_Out(1, 1, quantity, 1);       // Print the etiqueta E34 DataLogic continuous stock; 1 ; quantidade de etiquetas

                i++;
            }

            // Reached after the last record, or straight after setup when the list is empty.
            A_ClosePrn();						//Close printer and release the port
            return true;
        }
    }
}
