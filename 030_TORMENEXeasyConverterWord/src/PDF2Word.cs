/*
 * Drives an out-of-process PDF converter over named pipes and exposes it as the PDF2Word class.
 * Each property setter and method of PDF2Word becomes one blocking remote call through the lazily
 * created IPC object: a header of function code, interface id and member id is written, arguments
 * are appended with Send, and ExecuteRemote exchanges length-prefixed frames until the worker
 * returns. While a call runs, the worker may send page-start and finished callbacks, which are
 * raised as events and answered before the loop continues. The first call launches the worker,
 * either directly as beconv.exe or through a loader pipe, and connects to a pipe named with a
 * fresh GUID. Each call must run in order: header, then Sends, then ExecuteRemote, then Receives
 * of any result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using System.Security;

namespace TORMENEX.easyConverter.Word
{
    /// <summary>
    /// Result codes carried in the worker's return frame. Each value has the top bit set, which is
    /// above int.MaxValue, so it needs unchecked to fit the int underlying type. ExecuteRemote
    /// casts the received uint back to this enum bit for bit, and ErrorCodeToMessage turns it into
    /// text.
    /// </summary>
    public enum hrError
    {
        ERROR_UNKNOWN                     = unchecked((int)0x8004FFFF),
        ERROR_DLL_NOTFOUND                = unchecked((int)0x80050000),
        ERROR_PERMISSIONS                 = unchecked((int)0x80050001),
        ERROR_CREATE_OUTFILE              = unchecked((int)0x80050002),
        ERROR_OPEN_INPUTFILE              = unchecked((int)0x80050003),
        ERROR_INVALID_PARAM               = unchecked((int)0x80050004),
        ERROR_CREATE_TMP_FILE             = unchecked((int)0x80050005),
        ERROR_INTERNAL                    = unchecked((int)0x80050006),
        ERROR_OUT_OF_MEMORY               = unchecked((int)0x80050007),
        ERROR_FILE_TIMEOUT                = unchecked((int)0x80050008),
        ERROR_LOAD_LICENSE_MODULE         = unchecked((int)0x80050009),
        ERROR_CHECK_LICENSE_FAILED        = unchecked((int)0x8005000A),
        ERROR_INVALID_LICENSE_KEY         = unchecked((int)0x8005000B),
        ERROR_LICENSE_EXPIRED             = unchecked((int)0x8005000C),
        ERROR_INVALID_SETUP               = unchecked((int)0x8005000D),
        ERROR_USER_CANCEL                 = unchecked((int)0x8005000E),
        ERROR_SAVEAS_DOC                  = unchecked((int)0x8005000F),
        ERROR_FILE_CONVERSION_TIMEOUT     = unchecked((int)0x80050010),
        ERROR_PROCESS_GONE                = unchecked((int)0x80050011),
        ERROR_OPEN_APP                    = unchecked((int)0x80050012),
        ERROR_SET_APP_SETTING             = unchecked((int)0x80050013),
        ERROR_PASSWORD_PROTECTED          = unchecked((int)0x80050014),
        ERROR_USER_MISMATCH               = unchecked((int)0x80050015),
        ERROR_SET_TEMP_DATA               = unchecked((int)0x80050016),
        ERROR_PAGE_TOO_LARGE              = unchecked((int)0x80050017),
        ERROR_FEATURE_NOT_ENABLED         = unchecked((int)0x80050018),
        WARNING_JBIG2_IMAGES_SKIPPED      = unchecked((int)0x80050019),
        ERROR_INSUFFICIENT_LOCAL_CREDITS  = unchecked((int)0x8005001A),
        WARNING_MINUSCULE_FONTS_SKIPPED   = unchecked((int)0x8005001B)        
    }

    /// <summary>
    /// Sent over the pipe as its int value by the OcrOption setter.
    /// </summary>
    public enum optOcr
    {
        OPT_OCR_TEXT_IMAGE = 0,
        OPT_OCR_TEXTONLY = 1,
        OPT_OCR_IMAGEONLY = 2
    }

    /// <summary>
    /// Sent as its int value by the ConvertBookmarks setter.
    /// </summary>
    public enum optBkmk
    {
        OPT_BKMK_NONE = 0,
        OPT_BKMK_PAGE_START = 1,
        OPT_BKMK_PDF_EXTRACT = 2
    }

    /// <summary>
    /// Sent as its int value by the DocumentType setter.
    /// </summary>
    public enum optDocumentType
    {
        DOCTYPE_SINGLE_COLUMN = 1,
        DOCTYPE_MULTI_COLUMN = 2,
        DOCTYPE_PLEADING = 3
    }

    /// <summary>
    /// Sent as its int value by the ConversionMethod setter.
    /// </summary>
    public enum optConversionMethod
    {
        CNV_METHOD_DEFAULT               = 0,
        CNV_METHOD_USE_SPACES_AND_TABS   = 1,
        CNV_METHOD_USE_TEXTBOXES         = 2,
        CNV_METHOD_TEXT_FLOW             = 3
    }

    /// <summary>
    /// Sent as its int value by OutputDocumentFormat; the numbers are not contiguous, so the exact
    /// listed number goes on the wire.
    /// </summary>
    public enum optOutputDocumentFormat
    {
        OPT_OUTPUT_RTF = 1,
        OPT_OUTPUT_DOC_VIA_OFFICE = 2,
        OPT_OUTPUT_DOCX_VIA_OFFICE = 3,
        OPT_OUTPUT_DOC = 10,
        OPT_OUTPUT_DOCX = 11
    }


    /// <summary>
    /// Returned by an OnPageStart handler; ExecuteRemote sends it back to the worker as an int, 0
    /// or -1, in the reply to the page-start callback.
    /// </summary>
    public enum cnvResponse
    {
        CNV_CONTINUE = 0,
        CNV_CANCEL = -1
    }

    /// <summary>
    /// Owns the pipe to one worker and at most one request in flight. sendBuff collects the
    /// outgoing frame, and receivedBuff with receivedOffset hold the last reply and a read cursor
    /// into it. Because every call shares these fields, one call must finish reading its results
    /// before the next header is written.
    /// </summary>
    internal sealed class IPC : IDisposable
    {
        // Pipe requests/responses
        private const uint FuncCallMethod   = 0xCAFEBABE;
        private const uint FuncSetProperty  = 0xFACE00F0;
        private const uint FuncGetProperty  = 0xFACE11F1;
        private const uint FuncQuit         = 0x000EFFFF;
        private const uint FuncEventReturn  = 0x0001DEED;
        /// <summary>
        /// FuncReturn ends a call, while CallbackPageStart and CallbackFinished arrive in the
        /// middle of one and are answered with FuncEventReturn; any other leading code in a reply
        /// ends the call with a communication error.
        /// </summary>
        private const uint FuncReturn       = 0x000FADED;
        private const uint CallbackPageStart = 0xDECADEA4;
        private const uint CallbackFinished  = 0xDECADEA5;

        /// <summary>
        /// Fixed pipe the loader listens on; it is opened only when UseLoader is set.
        /// </summary>
        private const string LoaderPipeName = "628A6D53-65BA-44C2-8BBA-CE7C5241CB10";
        private const string LoaderServiceName = "becldr5Service";

        /// <summary>
        /// Connected in the constructor and used for every frame until Dispose.
        /// </summary>
        private NamedPipeClientStream sandboxPipe;
        /// <summary>
        /// Bytes of the next outgoing frame, without its length prefix. SendCallHeader clears it,
        /// and TransactRaw clears it again after each exchange, so a callback reply starts empty.
        /// </summary>
        private List<byte> sendBuff;
        private byte[] receivedBuff;
        /// <summary>
        /// Read cursor into receivedBuff. ExecuteRemote resets it to 4 after each exchange to skip
        /// the function code, and each Receive advances it.
        /// </summary>
        private int receivedOffset;
        internal PDF2Word pdf2word;

        // Minimum time to allow for IPC in milliseconds
        private const Int32 MinTimeout = 50;

        /// <summary>
        /// Starts the worker and blocks until its pipe connects. launchTimeout is a budget in
        /// milliseconds for the whole constructor: each Connect gets whatever time is left, but
        /// never less than MinTimeout. Connect throws TimeoutException if no server appears in
        /// time, and then no IPC object is created.
        /// </summary>
        public IPC(PDF2Word a_pdf2word, Int32 launchTimeout, PDF2WordLoaderSettings loaderSettings)
        {
            Int32 StartTime = Environment.TickCount;
            Int32 TimeDelta = 0;

            pdf2word = a_pdf2word;
            bool useLoader = loaderSettings.UseLoader;

            // Unique names for the worker's pipe and ready event
            Guid guid = Guid.NewGuid();
            // The default Guid format is 36 characters of hex digits and hyphens, uppercased here;
            // the loader request below copies exactly those 36 characters.
            String uniqueId = guid.ToString().ToUpper();
            String uniquePipeName = "TormenexEcPipe_" + uniqueId;
            // The Global\ prefix places the event name in the global kernel namespace, so it is
            // visible across sessions; only the direct launch passes it on.
            String uniqueReadyEventName = @"Global\TormenexEcReady_" + uniqueId;
            
            // Created now but connected only after the worker has been started. The Impersonation
            // level lets the server side act as this client.
            sandboxPipe = new NamedPipeClientStream(".", uniquePipeName,                
                PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.Impersonation);

            // Fixed install directory from which beconv.exe is started on the direct path.
            string dllPath = @"c:\Program Files\TORMENEX Technologies\easyConverter SDK 5\Rtf\";

            if (useLoader)
            {
                //start via loader
                using (var loaderPipe = new NamedPipeClientStream(
                    ".",
                    LoaderPipeName,
                    PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.Impersonation))
                {

                    TimeDelta = Environment.TickCount - StartTime;
                    // Example: with launchTimeout 60000 and 200 ms spent, Connect gets 59800. With
                    // 59990 ms spent, the remainder of 10 is below MinTimeout, so 50 is used.
                    Int32 localTimeout = launchTimeout - TimeDelta > MinTimeout ? launchTimeout - TimeDelta : MinTimeout;
                    loaderPipe.Connect(localTimeout);

                    // The loader request is one opcode byte followed by the 36 characters of the
                    // id, 37 bytes in all; the full pipe name is not sent.
                    var bytes = new byte[1 + 36];
                    bytes[0] = (byte)'W'; // OP: launch worker
                    for (int i = 0; i < 36; ++i)
                    {
                        // Hex digits and hyphens are all ASCII, so casting each char to a byte
                        // loses nothing.
                        bytes[1 + i] = (byte)uniqueId[i];
                    }

                    // The loader pipe closes right after this write without reading any answer;
                    // success is judged only by the later connect to the worker pipe.
                    loaderPipe.Write(bytes, 0, bytes.Length);
                }
            }
            else
            {
                //start directly
                using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                {
                    // Starts the process without a shell and without a console window.
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = Path.Combine(dllPath, "beconv.exe");
                    // The two arguments are separated by a space; neither name contains spaces, so
                    // no quoting is needed.
                    process.StartInfo.Arguments = uniquePipeName + " " + uniqueReadyEventName;
                    // Disposing the Process object at the end of the using block releases only
                    // this side's handle; the started worker keeps running.
                    process.Start();
                }
            }

            // Wait for worker to create the pipe
            TimeDelta = Environment.TickCount - StartTime;
            // Same clamp as for the loader, measured from the same StartTime, so both connects
            // share one launch budget.
            Int32 localTimeout2 = launchTimeout - TimeDelta > MinTimeout ? launchTimeout - TimeDelta : MinTimeout;            
            sandboxPipe.Connect(localTimeout2);                        
            sendBuff = new List<byte>();

        }

        /// <summary>
        /// Closes the pipe without sending any quit message; ExecuteQuit is the separate call that
        /// asks the worker to stop.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Only the pipe is released, and only when disposing is true; this class has no finalizer,
        /// so the false path does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (sandboxPipe != null)                
                    sandboxPipe.Dispose();                    
                
            }
        }

        /// <summary>
        /// Performs one synchronous exchange. It writes a 4-byte length in BitConverter byte order
        /// and then the payload, then reads a 4-byte length and exactly that many bytes. Example: a
        /// header-only request of 12 bytes goes out as 16. sendBuff is cleared afterwards, so any
        /// Send made while handling a callback starts a new frame.
        /// </summary>
        private byte[] TransactRaw(byte[] sendRaw)
        {
            // send as length + raw
            Int32 sendLen = sendRaw.Length;
            byte[] intbuf = BitConverter.GetBytes(sendLen);
            sandboxPipe.Write(intbuf, 0, intbuf.Length);
            sandboxPipe.Write(sendRaw, 0, sendRaw.Length);

            // read as length + raw
            ReadFully(intbuf);
            sendLen = BitConverter.ToInt32(intbuf, 0);
            // Allocated at whatever length the worker announces.
            byte[] recvRaw = new byte[sendLen];
            ReadFully(recvRaw);

            sendBuff.Clear();
            return recvRaw;
        }

        /// <summary>
        /// Reads from the pipe until the buffer is full. A zero or negative read means the pipe
        /// closed; the loop stops and leaves the unread tail of the buffer as it was.
        /// </summary>
        private void ReadFully(byte[] buffer)
        {
            int readTotal = 0;
            while (readTotal < buffer.Length)
            {
                // A pipe read can return fewer bytes than asked, so readTotal advances; a 10-byte
                // frame arriving as 6 and then 4 bytes takes two reads.
                int readNow = sandboxPipe.Read(buffer, readTotal, buffer.Length - readTotal);
                if (readNow <= 0)
                    break;
                readTotal += readNow;
            }
        }

        /// <summary>
        /// Every request begins with these three 4-byte fields, 12 bytes in all; arguments appended
        /// by Send follow in the order the worker reads them.
        /// </summary>
        private void SendCallHeader(uint function, int ifaceId, int memberId)
        {
            sendBuff.Clear(); // Always clear send buffer before send

            byte[] subBuff = BitConverter.GetBytes(function);
            sendBuff.AddRange(subBuff);

            subBuff = BitConverter.GetBytes(ifaceId);
            sendBuff.AddRange(subBuff);

            subBuff = BitConverter.GetBytes(memberId);
            sendBuff.AddRange(subBuff);
        }

        /// <summary>
        /// Starts a method-call frame; the caller appends arguments and then runs ExecuteRemote.
        /// </summary>
        public void CallMethod(int ifaceId, int methodId)
        {
            this.SendCallHeader(FuncCallMethod, ifaceId, methodId);
        }

        /// <summary>
        /// Starts a property-get frame; the value is read with Receive after ExecuteRemote returns.
        /// </summary>
        public void GetProperty(int ifaceId, int proeprtyId)
        {
            this.SendCallHeader(FuncGetProperty, ifaceId, proeprtyId);
        }

        /// <summary>
        /// Starts a property-set frame, followed by one Send of the new value.
        /// </summary>
        public void SetProperty(int ifaceId, int proeprtyId)
        {
            this.SendCallHeader(FuncSetProperty, ifaceId, proeprtyId);
        }

        /// <summary>
        /// Turns a result code into text; any code without its own case, including values outside
        /// the enum, falls to the default.
        /// </summary>
        public static string ErrorCodeToMessage(hrError errorCode)
        {
            switch (errorCode)
            {
                case hrError.ERROR_UNKNOWN:
                    return "Unknown error";
                case hrError.ERROR_DLL_NOTFOUND:
                    return "PDF2Word dll not found";
                case hrError.ERROR_PERMISSIONS:
                    return "Permission error";
                case hrError.ERROR_CREATE_OUTFILE:
                    return "Cannot create output file";
                case hrError.ERROR_OPEN_INPUTFILE:
                    return "Cannot open input file";
                case hrError.ERROR_INVALID_PARAM:
                    return "Invalid input parameter";
                case hrError.ERROR_CREATE_TMP_FILE:
                    return "Unable to create temporary file";
                case hrError.ERROR_INTERNAL:
                    return "Internal error";
                case hrError.ERROR_OUT_OF_MEMORY:
                    return "Out of memory";
                case hrError.ERROR_FILE_TIMEOUT:
                    return "Conversion timed out";
                case hrError.ERROR_LOAD_LICENSE_MODULE:
                    return "Cannot load licensing module";
                case hrError.ERROR_CHECK_LICENSE_FAILED:
                    return "Check license failed";
                case hrError.ERROR_INVALID_LICENSE_KEY:
                    return "Invalid license";
                case hrError.ERROR_LICENSE_EXPIRED:
                    return "License expired";
                case hrError.ERROR_INVALID_SETUP:
                    return "This product is not setup correctly";
                case hrError.ERROR_USER_CANCEL:
                    return "Operation canceled by user";
                case hrError.ERROR_SAVEAS_DOC:
                    return "Unable to save a file to .DOC(X)";
                case hrError.ERROR_FILE_CONVERSION_TIMEOUT:
                    return "Operation timed out during .DOC(X) conversion";
                case hrError.ERROR_PROCESS_GONE:
                    return "MS Word terminated";
                case hrError.ERROR_OPEN_APP:
                    return "Unable to open MS Word";
                case hrError.ERROR_SET_APP_SETTING:
                    return "Unable to change Word application setting";
                case hrError.ERROR_PASSWORD_PROTECTED:
                    return "The RTF document is password protected";
                case hrError.ERROR_USER_MISMATCH:
                    return "MS Word is run as different user";
                case hrError.ERROR_SET_TEMP_DATA:
                    return "Unable to create temporary data";
                case hrError.ERROR_PAGE_TOO_LARGE:
                    return "Page is too large";
                case hrError.ERROR_FEATURE_NOT_ENABLED:
                    return "This feature is not enabled with supplied license.  Please contact us at info@converter-vendor.example to purchase a license.";
                case hrError.WARNING_JBIG2_IMAGES_SKIPPED:
                    return "Warning: JBIG2 images had been skipped";
                case hrError.WARNING_MINUSCULE_FONTS_SKIPPED:
                    return "Warning: Minuscule fonts had been skipped";
                default:
                    return "Unknown error";
            }
        }


        /// <summary>
        /// Sends the pending frame and loops until the worker returns. A FuncReturn reply carries a
        /// uint result, where zero means success; the bytes after it stay in receivedBuff for the
        /// caller's Receive calls, starting at offset 8. A callback reply is handled and answered
        /// with a new frame built in sendBuff, and the loop sends that frame next, so events run on
        /// the calling thread in the middle of the call.
        /// </summary>
        public void ExecuteRemote()
        {
            while (true)
            {
                // On the first pass this sends the request; on later passes it sends the callback
                // answer built below.
                receivedBuff = TransactRaw(sendBuff.ToArray());
                uint function = BitConverter.ToUInt32(receivedBuff, 0);
                receivedOffset = 4;

                if (function == FuncReturn)
                {
                    uint hr;
                    Receive(out hr);

                    // Example: hr 0x80050004 casts to ERROR_INVALID_PARAM, and the exception
                    // carries the message "Invalid input parameter".
                    if (hr != 0)
                    {
                        throw new PDF2WordException(ErrorCodeToMessage((hrError)hr), (hrError)hr);
                    }
                    return;
                }

                if (function == CallbackPageStart)
                {
                    int pageNumber;
                    int pageCount;
                    string fileName;
                    Receive(out pageNumber);
                    Receive(out pageCount);
                    Receive(out fileName);

                    // The handler's cnvResponse goes back as an int: 0 to continue or -1 to
                    // cancel.
                    int rsp = (int)pdf2word.FirePageStart(pageNumber, pageCount, fileName);
                    // Send appends to the empty sendBuff left by TransactRaw, so this reply is
                    // FuncEventReturn followed by the response, 8 bytes in all.
                    Send(FuncEventReturn);
                    Send(rsp);
                }
                else if (function == CallbackFinished)
                {
                    int errorCode;
                    Receive(out errorCode);

                    pdf2word.FireConversionFinished(errorCode);
                    // The finished callback is answered with FuncEventReturn alone.
                    Send(FuncEventReturn);
                }
                else
                {
                    // Any other function code ends the loop and throws a communication error with
                    // ERROR_INTERNAL.
                    break;
                }
            }

            throw new PDF2WordException("Communication error", hrError.ERROR_INTERNAL);
        }

        /// <summary>
        /// Sends FuncQuit with zero interface and member ids and waits for FuncReturn like any
        /// other call.
        /// </summary>
        public void ExecuteQuit()
        {
            this.SendCallHeader(FuncQuit, 0, 0);
            this.ExecuteRemote();
        }

        /// <summary>
        /// Each Send appends raw bytes in BitConverter byte order without any per-value framing;
        /// the worker must read the values in the same order and widths.
        /// </summary>
        public void Send(Int32 value)
        {
            byte[] subBuff = BitConverter.GetBytes(value);
            sendBuff.AddRange(subBuff);
        }

        public void Send(uint value)
        {
            byte[] subBuff = BitConverter.GetBytes(value);
            sendBuff.AddRange(subBuff);
        }

        /// <summary>
        /// A bool takes one byte, 1 or 0.
        /// </summary>
        public void Send(bool value)
        {
            sendBuff.Add(value ? (byte)1 : (byte)0);
        }

        /// <summary>
        /// A double takes 8 bytes.
        /// </summary>
        public void Send(double value)
        {
            byte[] subBuff = BitConverter.GetBytes(value);
            sendBuff.AddRange(subBuff);
        }

        /// <summary>
        /// Writes the length in UTF-16 code units, not bytes, and then the UTF-16 little-endian
        /// bytes; "ab" becomes a length of 2 followed by 4 bytes. value must not be null, so the
        /// shorter overloads pass string.Empty when there is no password.
        /// </summary>
        public void Send(string value)
        {
            Send(value.Length);
            byte[] subBuff = Encoding.Unicode.GetBytes(value);  // UTF 16
            sendBuff.AddRange(subBuff);
        }

        /// <summary>
        /// Writes the length and then the bytes; an empty array writes only a zero length.
        /// </summary>
        public void Send(byte[] value)
        {
            Send(value.Length);

            if (value.Length > 0)
                sendBuff.AddRange(value);
        }

        /// <summary>
        /// Each Receive reads at receivedOffset and advances the cursor by the bytes consumed;
        /// reading past the end of receivedBuff throws from BitConverter.
        /// </summary>
        public void Receive(out Int32 value)
        {
            value = BitConverter.ToInt32(receivedBuff, receivedOffset);
            receivedOffset += 4; // skip int32
        }

        public void Receive(out uint value)
        {
            value = BitConverter.ToUInt32(receivedBuff, receivedOffset);
            receivedOffset += 4; // skip int32
        }

        public void Receive(out bool value)
        {
            // Any non-zero byte reads as true.
            value = BitConverter.ToBoolean(receivedBuff, receivedOffset);
            receivedOffset += 1;
        }

        public void Receive(out double value)
        {
            value = BitConverter.ToDouble(receivedBuff, receivedOffset);
            receivedOffset += 8;
        }

        /// <summary>
        /// Mirrors Send(string): the length counts characters, so the byte count is twice that
        /// number. A zero or negative length yields an empty string and consumes only the length
        /// field.
        /// </summary>
        public void Receive(out string value)
        {
            int len;
            Receive(out len);

            if (len > 0)
            {
                int byteLen = len * 2; // WC to MB (UTF-16)
                value = Encoding.Unicode.GetString(receivedBuff, receivedOffset, byteLen);
                receivedOffset += byteLen;
            }
            else
            {
                value = string.Empty;
            }
        }

        /// <summary>
        /// A zero length gives an empty array, not null.
        /// </summary>
        public void Receive(out byte[] value)
        {
            int len;
            Receive(out len);

            value = new byte[len];
            if (len > 0)
            {
                Buffer.BlockCopy(receivedBuff, this.receivedOffset, value, 0, len);
                receivedOffset += len;
            }
        }
    }

    /// <summary>
    /// The IPC constructor reads UseLoader to choose between the loader pipe and starting
    /// beconv.exe directly.
    /// </summary>
    public class PDF2WordLoaderSettings
    {
        public bool UseLoader;
        public bool AutoStartLoader;
        public string UserName;
        public SecureString SecurePassword;
        public string Password;

        /// <summary>
        /// The defaults start the worker directly.
        /// </summary>
        public PDF2WordLoaderSettings()
        {
            this.UseLoader = false;
            this.AutoStartLoader = false;
            this.UserName = null;
            this.SecurePassword = null;
            this.Password = null;
        }

    }

    /// <summary>
    /// Thrown by ExecuteRemote for a non-zero result code or an unexpected reply. ErrorCode holds
    /// the decoded hrError, which is ERROR_INTERNAL for a communication error.
    /// </summary>
    public class PDF2WordException : Exception
    {
        private hrError errorCode;

        /// <summary>
        /// Without a given code, ErrorCode reports ERROR_UNKNOWN.
        /// </summary>
        public PDF2WordException()
        {
            this.errorCode = hrError.ERROR_UNKNOWN;
        }

        public PDF2WordException(string message, hrError a_errorCode) : base(message)
        {
            this.errorCode = a_errorCode;
        }

        public hrError ErrorCode
        {
            get
            {
                return errorCode;
            }
        }
    }

    /// <summary>
    /// Wraps one worker connection. Every setter and method is a blocking round trip through c,
    /// which starts the worker on first use. The properties are write-only, so this side keeps no
    /// copy of the settings. Every request carries the interface id held in id, which stays 0.
    /// </summary>
    public sealed class PDF2Word : IDisposable
    {
        public PDF2WordLoaderSettings LoaderSettings;        
        /// <summary>
        /// In milliseconds, 60000 by default. Like LoaderSettings, it is read only when the
        /// connection is created, so it must be set before the first property or method use.
        /// </summary>
        public int LaunchTimeout;
        private IPC m_ipc;
        private int id;

        public PDF2Word()
        {
            this.LoaderSettings = new PDF2WordLoaderSettings();
            this.LaunchTimeout = 60000;
            this.id = 0;
        }


        /// <summary>
        /// Disposes and drops the connection. A later call through c launches and connects a new
        /// worker, and settings sent earlier are not replayed to it.
        /// </summary>
        public void Dispose()
        {
            if (m_ipc != null)
            {
                m_ipc.Dispose();
                m_ipc = null;
            }
        }

        #region Events

        public delegate cnvResponse OnPageStartEventHandler ( int PageNumber, int PageCount, string FileName);
        public event OnPageStartEventHandler OnPageStart;

        public delegate void OnConversionFinishedEventHandler(int ErrCode);
        public event OnConversionFinishedEventHandler OnConversionFinished;

        /// <summary>
        /// With no subscribers the conversion continues. With several subscribers, the multicast
        /// delegate returns the last handler's result.
        /// </summary>
        internal cnvResponse FirePageStart(int PageNumber, int PageCount, string FileName)
        {
            if (OnPageStart == null) return cnvResponse.CNV_CONTINUE;
            else return OnPageStart(PageNumber, PageCount, FileName);
        }

        /// <summary>
        /// ErrCode is the raw int from the worker, passed through unchanged.
        /// </summary>
        internal void FireConversionFinished(int ErrCode)
        {
            if (OnConversionFinished != null) OnConversionFinished(ErrCode);
        }

        #endregion

        /// <summary>
        /// Each write-only property follows the same steps: a header with its member id, one value,
        /// then ExecuteRemote, which throws PDF2WordException if the worker returns a non-zero
        /// code.
        /// </summary>
        public string LicenseKey
        {
            set
            {
                this.c.SetProperty(id, 1); // PDF2WORD_IF_PID_LicenseKey
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        /// <summary>
        /// Arguments go out in this order: input name, output name, password, From, To. The shorter
        /// overloads fill -1 for omitted page bounds and string.Empty for the password. Page-start
        /// events are raised during ExecuteRemote.
        /// </summary>
        public void ConvertToWord (string InputFileName, string OutputFileName, String Password, Int32 From, Int32 To)
        {
            this.c.CallMethod(id, 2); // PDF2WORD_IF_MID_ConvertToWord
            this.c.Send(InputFileName);
            this.c.Send(OutputFileName);
            this.c.Send(Password);
            this.c.Send(From);
            this.c.Send(To);
            this.c.ExecuteRemote();
        }



        public void ConvertToWord(string InputFileName, string OutputFileName, String Password, Int32 From)
        {
            this.ConvertToWord(InputFileName, OutputFileName, Password, From, -1);
        }

        public void ConvertToWord(string InputFileName, string OutputFileName, String Password)
        {
            this.ConvertToWord(InputFileName, OutputFileName, Password, -1, -1);
        }

        public void ConvertToWord(string InputFileName, string OutputFileName)
        {
            this.ConvertToWord(InputFileName, OutputFileName, string.Empty, -1, -1);
        }


        /// <summary>
        /// A property-get that takes arguments: both strings are sent, and the page count is read
        /// from the reply right after the result code.
        /// </summary>
        public Int32 get_NumberOfPages (string InputFileName, string Password)
        {
            this.c.GetProperty(id, 3); // PDF2WORD_IF_PID_NumberOfPages
            this.c.Send(InputFileName);
            this.c.Send(Password);
            this.c.ExecuteRemote();
            Int32 ret;
            this.c.Receive(out ret);
            return ret;
        }

        public Int32 JpegQuality
        {
            set
            {
                this.c.SetProperty(id, 4); // PDF2WORD_IF_PID_JpegQuality
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        /// <summary>
        /// Returns the converted bytes read from the reply instead of writing a file; a zero length
        /// in the reply gives an empty array.
        /// </summary>
        public byte[] ConvertToWord2(string InputFileName, String Password,  Int32 From, Int32 To)
        {
            this.c.CallMethod(id, 5); // PDF2WORD_IF_MID_ConvertToWord2
            this.c.Send(InputFileName);
            this.c.Send(Password);
            this.c.Send(From);
            this.c.Send(To);
            this.c.ExecuteRemote();
            byte[] ret;
            this.c.Receive(out ret);
            return ret;
        }

        public byte[] ConvertToWord2(string InputFileName, String Password,  Int32 From)
        {
            return this.ConvertToWord2(InputFileName, Password, From, -1);
        }

        public byte[] ConvertToWord2(string InputFileName, String Password)
        {
            return this.ConvertToWord2(InputFileName, Password, -1, -1);
        }

        public byte[] ConvertToWord2(string InputFileName)
        {
            return this.ConvertToWord2(InputFileName, string.Empty, -1, -1);
        }

        /// <summary>
        /// Works like ConvertToWord2, but the input content itself is sent as a length-prefixed
        /// byte array instead of a file name.
        /// </summary>
        public byte[] ConvertToWord3(byte[] InStream, String Password, Int32 From, Int32 To)
        {
            this.c.CallMethod(id, 6); // PDF2WORD_IF_MID_ConvertToWord3
            this.c.Send(InStream);
            this.c.Send(Password);
            this.c.Send(From);
            this.c.Send(To);
            this.c.ExecuteRemote();
            byte[] ret;
            this.c.Receive(out ret);
            return ret;
        }

        public byte[] ConvertToWord3(byte[] InStream, String Password, Int32 From)
        {
            return this.ConvertToWord3(InStream, Password, From, -1);
        }

        public byte[] ConvertToWord3(byte[] InStream, String Password)
        {
            return this.ConvertToWord3(InStream, Password, -1, -1);
        }

        public byte[] ConvertToWord3(byte[] InStream)
        {
            return this.ConvertToWord3(InStream, string.Empty, -1, -1);
        }

        /// <summary>
        /// Sent as a raw Int32; this side applies no range check or unit conversion.
        /// </summary>
        public Int32 FileConversionTimeout
        {
            set
            {
                this.c.SetProperty(id, 7); // PDF2WORD_IF_PID_FileConversionTimeout
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool WordpadImages
        {
            set
            {
                this.c.SetProperty(id, 8); // PDF2WORD_IF_PID_WordpadImages
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        /// <summary>
        /// Enum-typed properties send the enum's int value.
        /// </summary>
        public optOcr OcrOption
        {
            set
            {
                this.c.SetProperty(id, 9); // PDF2WORD_IF_PID_OcrOption
                this.c.Send((int)value);
                this.c.ExecuteRemote();
            }
        }

        public optBkmk ConvertBookmarks
        {
            set
            {
                this.c.SetProperty(id, 10); // PDF2WORD_IF_PID_ConvertBookmarks
                this.c.Send((int)value);
                this.c.ExecuteRemote();
            }
        }

        public bool ConnectHyphens
        {
            set
            {
                this.c.SetProperty(id, 11); // PDF2WORD_IF_PID_ConnectHyphens
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool RemoveHiddenText
        {
            set
            {
                this.c.SetProperty(id, 13); // PDF2WORD_IF_PID_RemoveHiddenText
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public optConversionMethod ConversionMethod
        {
            set
            {
                this.c.SetProperty(id, 14); // PDF2WORD_IF_PID_ConversionMethod
                this.c.Send((int)value);
                this.c.ExecuteRemote();
            }
        }

        public bool MergeParagraphs
        {
            set
            {
                this.c.SetProperty(id, 15); // PDF2WORD_IF_PID_MergeParagraphs
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool MergeText
        {
            set
            {
                this.c.SetProperty(id, 16); // PDF2WORD_IF_PID_MergeText
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool ExtractText
        {
            set
            {
                this.c.SetProperty(id, 17); // PDF2WORD_IF_PID_ExtractText
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool ExtractImages
        {
            set
            {
                this.c.SetProperty(id, 18); // PDF2WORD_IF_PID_ExtractImages
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool ExtractHyperlinks
        {
            set
            {
                this.c.SetProperty(id, 19); // PDF2WORD_IF_PID_ExtractHyperlinks
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public optDocumentType DocumentType
        {
            set
            {
                this.c.SetProperty(id, 20); // PDF2WORD_IF_PID_DocumentType
                this.c.Send((int)value);
                this.c.ExecuteRemote();
            }
        }

        public bool DetectHeader
        {
            set
            {
                this.c.SetProperty(id, 21); // PDF2WORD_IF_PID_DetectHeader
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool AdjustSpacing
        {
            set
            {
                this.c.SetProperty(id, 22); // PDF2WORD_IF_PID_AdjustSpacing
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool ShrinkFonts
        {
            set
            {
                this.c.SetProperty(id, 23); // PDF2WORD_IF_PID_ShrinkFonts
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool AdjustFontNames
        {
            set
            {
                this.c.SetProperty(id, 24); // PDF2WORD_IF_PID_AdjustFontNames
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        /// <summary>
        /// Sent as a raw Int32 with no check on this side.
        /// </summary>
        public Int32 WordConversionTimeout
        {
            set
            {
                this.c.SetProperty(id, 26); // PDF2WORD_IF_PID_WordConversionTimeout
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public optOutputDocumentFormat OutputDocumentFormat
        {
            set
            {
                this.c.SetProperty(id, 28); // PDF2WORD_IF_PID_OutputDocumentFormat
                this.c.Send((int)value);
                this.c.ExecuteRemote();
            }
        }

        public bool MatchPDFLineBreaks
        {
            set
            {
                this.c.SetProperty(id, 31); // PDF2WORD_IF_PID_MatchPDFLineBreaks
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }
        
        public bool ShrinkCharacterSpacingToPreventWrap
        {
            set
            {
                this.c.SetProperty(id, 32); // PDF2WORD_IF_PID_ShrinkCharacterSpacingToPreventWrap
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }        

        /// <summary>
        /// Name and value are sent as two strings with no checking on this side; the worker decides
        /// whether to accept them.
        /// </summary>
        public void SetAdvancedOption(string Name, string Value)
        {
            this.c.CallMethod(id, 35); // PDF2WORD_IF_MID_SetAdvancedOption
            this.c.Send(Name);
            this.c.Send(Value);
            this.c.ExecuteRemote();
        }

        public bool Sandboxed
        {
            set
            {
                this.c.SetProperty(id, 36); // PDF2WORD_IF_PID_Sandboxed
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        public bool DoNotAdjustFonts
        {
            set
            {
                this.c.SetProperty(id, 37); // PDF2WORD_IF_PID_DoNotAdjustFonts
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        /// <summary>
        /// The reply carries one byte after the result code, and a non-zero byte reads as true.
        /// </summary>
        public bool IsTextPresent(string InputFileName, string Password)
        {
            this.c.CallMethod(id, 38); // PDF2WORD_IF_MID_IsTextPresent
            this.c.Send(InputFileName);
            this.c.Send(Password);
            this.c.ExecuteRemote();
            bool ret;
            this.c.Receive(out ret);
            return ret;
        }

        public int ImageResolution
        {
            set
            {                
                this.c.SetProperty(id, 39); // PDF2WORD_IF_PID_ImageResolution
                this.c.Send(value);
                this.c.ExecuteRemote();
            }
        }

        /// <summary>
        /// Creates the connection lazily with the current LaunchTimeout and LoaderSettings. If the
        /// IPC constructor throws, m_ipc stays null and the next call tries to launch again.
        /// </summary>
        private IPC c
        {
            get
            {
                if (m_ipc == null)
                {
                    m_ipc = new IPC(this, LaunchTimeout, this.LoaderSettings);
                }
                return m_ipc;
            }
        }
    }
}
