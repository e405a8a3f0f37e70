/*
 * Command-line entry that dispatches on its first argument. "/check" tests whether a file opens
 * with the library for its type. "/file2png" converts a file to images in an output folder, with
 * an optional page limit and progress-window arguments. "/thumb" connects to a local port and
 * serves thumbnail requests until the connection ends. The file type is always taken from
 * Utile.GetFileType, and every path except "/check" sends an end report through Message.
 */
using Aspose.Cells;
using System;

namespace File2Png
{
    class Program
    {
        static int Main(string[] args)
        {
            int ret = -1;
            try
            {
                // With no arguments, args[0] throws, and the catch below turns that into -1.
                if (args[0] == "/check")
                {
                    return checkFile(args[1]);
                }else if (args.Length >= 3 && args[0] == "/file2png")
                {
                    // Arguments after the mode are the file, the output folder, an optional page
                    // limit, the window handle, the message value and the sign. Any that are
                    // missing become 0, and a zero handle turns off every report.
                    Message.SetWndMessage(args.Length >= 5 ? long.Parse(args[4]) : 0, args.Length >= 6 ? uint.Parse(args[5]) : 0, args.Length >= 7 ? long.Parse(args[6]) : 0);
                    // ret becomes the converter's count, 0 if the conversion failed, or -1 for an
                    // unknown type.
                    ret = ToPng(args[1], args[2], args.Length >= 4 ? int.Parse(args[3]) : 0);

                }else if (args.Length >= 2 && args[0] == "/thumb")
                {
                    GetThumbClient client = new GetThumbClient();
                    // Run(false) reads on this thread, so Main blocks until the connection closes
                    // or a read fails. ret stays -1 in this mode.
                    if (client.Init(int.Parse(args[1])) && client.SendStar())
                        client.Run(false);
                    

                }
              
            }
            catch (Exception e)
            {
                ret = -1;
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
            }
            Message.SendEnd(ret);
            return ret;

           
        }

        /// <summary>
        /// Returns 1 if the file opened with its library, 0 if anything threw, and -1 for an
        /// unknown extension.
        /// </summary>
        static int checkFile(string file)
        {
            try
            {
                EType eType = Utile.GetFileType(file);
                if (eType == EType.eWord)
                {
                    new ZenbeMex.License().SetLicense(line.LineKey());
                    new ZenbeMex.Document(file);

                    return 1;
                }
                else if (eType == EType.eExecl )
                {
                    new Aspose.Cells.License().SetLicense(line.LineKey());
                    new Workbook(file).Dispose();
                    return 1;
                }else if(eType == EType.ePpt)
                {
                    new Aspose.Slides.License().SetLicense(line.LineKey());
                    new Aspose.Slides.Presentation(file).Dispose();
                    return 1;
                }
                else if(eType == EType.eProject)
                {
                    new PribeVik.License().SetLicense(line.LineKey());
                    new PribeVik.Project(file);
                    return 1;

                }
                else if (eType == EType.eViso)
                {
                    new Aspose.Diagram.License().SetLicense(line.LineKey());
                    new Aspose.Diagram.Diagram(file);
                    return 1;

                }
                else if (eType == EType.eEmail)
                {
                    new Aspose.Email.License().SetLicense(line.LineKey());
                    Aspose.Email.MailMessage message = Aspose.Email.MailMessage.Load(file);
                    return 1;

                }
                return -1;
            } catch (Exception e)
            {
                return 0;
            }
        }
        /// <summary>
        /// Passes the converter's own return value through, and returns -1 when the extension
        /// matches no family.
        /// </summary>
        static int ToPng(string file,string outPath,int nPage = 0)
        {

            EType eType = Utile.GetFileType(file);
           
            if (eType == EType.eWord)
            {
                return wordConvert.ToPng(file, outPath, nPage);
            }else if(eType == EType.eExecl)
            {
                return ExcelConvert.ToPng(file, outPath, nPage);
            }else if(eType == EType.ePpt)
            {
                return PPTConvert.ToPng(file, outPath, nPage);

            }else if (eType == EType.eProject)
            {
                return ProjectConvert.ToPng(file, outPath, nPage);

            }
            else if (eType == EType.eViso)
            {
                return visoConvert.ToPng(file, outPath, nPage);

            }
            else if (eType == EType.eEmail)
            {
                return EmailConvert.ToPng(file, outPath, nPage);

            }
            return -1;
        }
    }
}
