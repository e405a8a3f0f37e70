// Stand-in for the PDF-to-Word converter's worker program (beconv.exe) and its loader service: speaks the framed pipe protocol of 030's PDF2Word client and writes the PDF's text (PdfPig) as .docx (Open XML SDK), .doc (LibreOffice) or RTF.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Text;
using StandIns;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using UglyToad.PdfPig.Exceptions;

namespace Beconv
{
    internal static class Program
    {
        private const string LoaderPipeName = "628A6D53-65BA-44C2-8BBA-CE7C5241CB10";

        /// <summary>
        /// With no arguments this is the loader service: each 'W' message plus a 36-character id
        /// starts a worker on "TormenexEcPipe_id". Otherwise the arguments are the worker's pipe
        /// name and ready-event name, as the client passes them.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                RunLoader();
                return 0;
            }
            using (var pipe = new NamedPipeServerStream(args[0], PipeDirection.InOut, 1))
            {
                // the client connects within its launch timeout (60 s by default)
                if (!pipe.WaitForConnectionAsync().Wait(60000))
                {
                    return 1;
                }
                new Worker(pipe).Run();
            }
            return 0;
        }

        private static void RunLoader()
        {
            Console.WriteLine("beconv loader: waiting on pipe " + LoaderPipeName);
            while (true)
            {
                using (var pipe = new NamedPipeServerStream(LoaderPipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances))
                {
                    pipe.WaitForConnection();
                    byte[] message = Worker.ReadExactly(pipe, 37);
                    if (message == null || message[0] != (byte)'W')
                    {
                        continue;
                    }
                    string id = Encoding.ASCII.GetString(message, 1, 36);
                    Process.Start(new ProcessStartInfo(Assembly.GetEntryAssembly().Location, "TormenexEcPipe_" + id + " Global\\TormenexEcReady_" + id) { UseShellExecute = false });
                }
            }
        }
    }

    /// <summary>
    /// Serves one client: frames are a 4-byte little-endian length and the payload; a request is the
    /// function code, interface id, member id and the arguments; the reply is 0x000FADED, the
    /// HRESULT and, on success, the results. Page-start and finished callbacks go out during a
    /// conversion and are each answered by the client with 0x0001DEED.
    /// </summary>
    internal sealed class Worker
    {
        private const uint FuncCallMethod = 0xCAFEBABE;
        private const uint FuncSetProperty = 0xFACE00F0;
        private const uint FuncGetProperty = 0xFACE11F1;
        private const uint FuncQuit = 0x000EFFFF;
        private const uint FuncEventReturn = 0x0001DEED;
        private const uint FuncReturn = 0x000FADED;
        private const uint CallbackPageStart = 0xDECADEA4;
        private const uint CallbackFinished = 0xDECADEA5;

        private const int ERROR_CREATE_OUTFILE = unchecked((int)0x80050002);
        private const int ERROR_OPEN_INPUTFILE = unchecked((int)0x80050003);
        private const int ERROR_INVALID_PARAM = unchecked((int)0x80050004);
        private const int ERROR_INTERNAL = unchecked((int)0x80050006);
        private const int ERROR_INVALID_LICENSE_KEY = unchecked((int)0x8005000B);
        private const int ERROR_USER_CANCEL = unchecked((int)0x8005000E);
        private const int ERROR_SAVEAS_DOC = unchecked((int)0x8005000F);
        private const int ERROR_PASSWORD_PROTECTED = unchecked((int)0x80050014);

        private const int PidOutputDocumentFormat = 28;
        private const int OutputRtf = 1, OutputDocViaOffice = 2, OutputDocxViaOffice = 3, OutputDoc = 10, OutputDocx = 11;

        private readonly Stream pipe;
        private readonly Dictionary<int, byte[]> properties = new Dictionary<int, byte[]>();
        private readonly Dictionary<string, string> advancedOptions = new Dictionary<string, string>();
        private byte[] request;
        private int offset;

        public Worker(Stream pipe)
        {
            this.pipe = pipe;
        }

        public void Run()
        {
            while ((request = ReadFrame()) != null)
            {
                offset = 0;
                uint function = ReadUInt();
                ReadInt(); // interface id
                int member = ReadInt();
                var results = new MemoryStream();
                int hr;
                try
                {
                    switch (function)
                    {
                        case FuncQuit:
                            WriteFrame(FuncReturn, 0);
                            return;
                        case FuncSetProperty:
                            hr = SetProperty(member);
                            break;
                        case FuncGetProperty:
                        case FuncCallMethod:
                            hr = Call(function, member, results);
                            break;
                        default:
                            hr = ERROR_INVALID_PARAM;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    hr = ERROR_INTERNAL;
                }
                var reply = new MemoryStream();
                Put(reply, FuncReturn);
                Put(reply, hr);
                if (hr == 0)
                {
                    results.WriteTo(reply);
                }
                WriteFrame(reply.ToArray());
            }
        }

        /// <summary>
        /// The options are kept as sent; no licence key exists for this stand-in, so any key is refused
        /// and the worker goes on unlicensed.
        /// </summary>
        private int SetProperty(int member)
        {
            if (member == 1)
            {
                return ERROR_INVALID_LICENSE_KEY;
            }
            properties[member] = new byte[request.Length - offset];
            Buffer.BlockCopy(request, offset, properties[member], 0, request.Length - offset);
            return 0;
        }

        private int Call(uint function, int member, MemoryStream results)
        {
            byte[] output;
            int hr;
            if (function == FuncGetProperty && member == 3) // NumberOfPages(InputFileName, Password)
            {
                string file = ReadString();
                hr = Open(File.Exists(file) ? File.ReadAllBytes(file) : null, ReadString(), out PdfDocument document);
                if (hr == 0)
                {
                    using (document) Put(results, document.NumberOfPages);
                }
                return hr;
            }
            if (function != FuncCallMethod)
            {
                return ERROR_INVALID_PARAM;
            }
            switch (member)
            {
                case 2: // ConvertToWord(InputFileName, OutputFileName, Password, From, To)
                    string input = ReadString();
                    string outputFile = ReadString();
                    string extension = Path.GetExtension(outputFile).ToLowerInvariant();
                    int format = Format(extension == ".docx" ? OutputDocx : extension == ".doc" ? OutputDoc : OutputRtf);
                    hr = Convert(File.Exists(input) ? File.ReadAllBytes(input) : null, input, format, out output);
                    if (hr == 0)
                    {
                        try { File.WriteAllBytes(outputFile, output); }
                        catch (Exception) { hr = ERROR_CREATE_OUTFILE; }
                    }
                    return Finished(hr);
                case 5: // ConvertToWord2(InputFileName, Password, From, To) -> bytes
                    input = ReadString();
                    hr = Convert(File.Exists(input) ? File.ReadAllBytes(input) : null, input, Format(OutputRtf), out output);
                    if (hr == 0) PutBytes(results, output);
                    return Finished(hr);
                case 6: // ConvertToWord3(InStream, Password, From, To) -> bytes
                    hr = Convert(ReadBytes(), string.Empty, Format(OutputRtf), out output);
                    if (hr == 0) PutBytes(results, output);
                    return Finished(hr);
                case 35: // SetAdvancedOption(Name, Value)
                    advancedOptions[ReadString()] = ReadString();
                    return 0;
                case 38: // IsTextPresent(InputFileName, Password) -> bool
                    string file = ReadString();
                    hr = Open(File.Exists(file) ? File.ReadAllBytes(file) : null, ReadString(), out PdfDocument document);
                    if (hr == 0)
                    {
                        bool text = false;
                        using (document)
                        {
                            for (int p = 1; p <= document.NumberOfPages && !text; p++)
                            {
                                text = document.GetPage(p).Text.Trim().Length > 0;
                            }
                        }
                        results.WriteByte(text ? (byte)1 : (byte)0);
                    }
                    return hr;
                default:
                    return ERROR_INVALID_PARAM;
            }
        }

        /// <summary>
        /// The OutputDocumentFormat property when it was set, else the given default.
        /// </summary>
        private int Format(int fallback)
        {
            return properties.TryGetValue(PidOutputDocumentFormat, out byte[] value) ? BitConverter.ToInt32(value, 0) : fallback;
        }

        /// <summary>
        /// Reads Password, From and To from the request; a From or To below 1 means the first or
        /// the last page. Each page is announced to the client, which may cancel.
        /// </summary>
        private int Convert(byte[] pdf, string fileName, int format, out byte[] output)
        {
            output = null;
            string password = ReadString();
            int from = ReadInt();
            int to = ReadInt();
            int hr = Open(pdf, password, out PdfDocument document);
            if (hr != 0)
            {
                return hr;
            }
            var pages = new List<string>();
            using (document)
            {
                int count = document.NumberOfPages;
                int first = from < 1 ? 1 : from;
                int last = to < 1 || to > count ? count : to;
                if (first > last)
                {
                    return ERROR_INVALID_PARAM;
                }
                for (int p = first; p <= last; p++)
                {
                    if (PageStart(p, count, fileName) == -1) // CNV_CANCEL
                    {
                        return ERROR_USER_CANCEL;
                    }
                    pages.Add(ContentOrderTextExtractor.GetText(document.GetPage(p)));
                }
            }
            switch (format)
            {
                case OutputRtf:
                    output = Encoding.ASCII.GetBytes(MakeRtf(pages));
                    return 0;
                case OutputDocx:
                case OutputDocxViaOffice:
                    output = PagesDocx.Make(pages);
                    return 0;
                case OutputDoc:
                case OutputDocViaOffice:
                    output = SaveAsDoc(PagesDocx.Make(pages));
                    return output == null ? ERROR_SAVEAS_DOC : 0;
                default:
                    return ERROR_INVALID_PARAM;
            }
        }

        private static int Open(byte[] pdf, string password, out PdfDocument document)
        {
            document = null;
            if (pdf == null)
            {
                return ERROR_OPEN_INPUTFILE;
            }
            try
            {
                document = PdfDocument.Open(pdf, new ParsingOptions { Password = password });
                return 0;
            }
            catch (PdfDocumentEncryptedException)
            {
                return ERROR_PASSWORD_PROTECTED;
            }
            catch (Exception)
            {
                return ERROR_OPEN_INPUTFILE;
            }
        }

        private int PageStart(int pageNumber, int pageCount, string fileName)
        {
            var callback = new MemoryStream();
            Put(callback, CallbackPageStart);
            Put(callback, pageNumber);
            Put(callback, pageCount);
            PutString(callback, fileName);
            WriteFrame(callback.ToArray());
            byte[] answer = ReadFrame();
            return BitConverter.ToInt32(answer, 4);
        }

        private int Finished(int hr)
        {
            var callback = new MemoryStream();
            Put(callback, CallbackFinished);
            Put(callback, hr);
            WriteFrame(callback.ToArray());
            ReadFrame();
            return hr;
        }

        private static string MakeRtf(List<string> pages)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Times New Roman;}}\f0\fs24 ");
            for (int p = 0; p < pages.Count; p++)
            {
                if (p > 0) rtf.Append("\\page\r\n");
                foreach (char ch in pages[p].Replace("\r\n", "\n"))
                {
                    if (ch == '\\' || ch == '{' || ch == '}') rtf.Append('\\').Append(ch);
                    else if (ch == '\n') rtf.Append("\\par\r\n");
                    else if (ch == '\t') rtf.Append("\\tab ");
                    else if (ch > 127) rtf.Append("\\u").Append((short)ch).Append('?');
                    else if (ch >= ' ') rtf.Append(ch);
                }
                rtf.Append("\\par\r\n");
            }
            return rtf.Append('}').ToString();
        }

        /// <summary>
        /// LibreOffice stands in for the office program that saves .doc files.
        /// </summary>
        private static byte[] SaveAsDoc(byte[] docx)
        {
            string folder = Path.Combine(Path.GetTempPath(), "beconv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string source = Path.Combine(folder, "document.docx");
                File.WriteAllBytes(source, docx);
                var info = new ProcessStartInfo("soffice", "-env:UserInstallation=file://" + folder + "/profile --headless --convert-to doc --outdir \"" + folder + "\" \"" + source + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process process = Process.Start(info))
                {
                    process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                }
                string doc = Path.Combine(folder, "document.doc");
                return File.Exists(doc) ? File.ReadAllBytes(doc) : null;
            }
            finally
            {
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        private uint ReadUInt()
        {
            offset += 4;
            return BitConverter.ToUInt32(request, offset - 4);
        }

        private int ReadInt()
        {
            offset += 4;
            return BitConverter.ToInt32(request, offset - 4);
        }

        /// <summary>
        /// A character count, then UTF-16.
        /// </summary>
        private string ReadString()
        {
            int length = ReadInt();
            offset += length * 2;
            return length > 0 ? Encoding.Unicode.GetString(request, offset - length * 2, length * 2) : string.Empty;
        }

        private byte[] ReadBytes()
        {
            int length = ReadInt();
            var value = new byte[length];
            Buffer.BlockCopy(request, offset, value, 0, length);
            offset += length;
            return value;
        }

        private static void Put(MemoryStream stream, int value)
        {
            stream.Write(BitConverter.GetBytes(value), 0, 4);
        }

        private static void Put(MemoryStream stream, uint value)
        {
            stream.Write(BitConverter.GetBytes(value), 0, 4);
        }

        private static void PutString(MemoryStream stream, string value)
        {
            Put(stream, value.Length);
            byte[] data = Encoding.Unicode.GetBytes(value);
            stream.Write(data, 0, data.Length);
        }

        private static void PutBytes(MemoryStream stream, byte[] value)
        {
            Put(stream, value.Length);
            stream.Write(value, 0, value.Length);
        }

        private void WriteFrame(uint function, int hr)
        {
            var reply = new MemoryStream();
            Put(reply, function);
            Put(reply, hr);
            WriteFrame(reply.ToArray());
        }

        private void WriteFrame(byte[] payload)
        {
            pipe.Write(BitConverter.GetBytes(payload.Length), 0, 4);
            pipe.Write(payload, 0, payload.Length);
            pipe.Flush();
        }

        private byte[] ReadFrame()
        {
            byte[] length = ReadExactly(pipe, 4);
            return length == null ? null : ReadExactly(pipe, BitConverter.ToInt32(length, 0));
        }

        /// <summary>
        /// Null when the other side closed the pipe first.
        /// </summary>
        internal static byte[] ReadExactly(Stream stream, int count)
        {
            var data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int now = stream.Read(data, read, count - read);
                if (now <= 0)
                {
                    return null;
                }
                read += now;
            }
            return data;
        }
    }
}
