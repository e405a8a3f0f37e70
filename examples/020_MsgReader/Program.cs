// Example for 020_MsgReader: loads a .msg (by default a sample written here with MsgKit) and prints what the reader finds.
using System;
using System.IO;
using System.Text;

namespace MsgReaderExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : MakeSample(Path.Combine(Path.GetTempPath(), "sample.msg"));
            var reader = new MsgReader.MsgReader();
            reader.TempGuid = Guid.NewGuid().ToString();
            reader.NoLDAP(true);
            reader.IncludeHeader = true;
            // The reader takes the file name after the last backslash, as on Windows; MONO_IOMAP=all maps them back.
            reader.LoadFile(Path.GetFullPath(file).Replace('/', '\\'));
            // LoadFile reports no failure: a file it could not read leaves no recipient list, and RecipientCount then throws.
            long recipients;
            try { recipients = reader.RecipientCount; }
            catch (NullReferenceException)
            {
                Console.Error.WriteLine("The file was not read (no Outlook message): " + file);
                return 1;
            }

            Console.WriteLine("Subject:    " + reader.Subject);
            Console.WriteLine("Sender:     " + reader.Sender() + " <" + reader.SenderAddress() + ">");
            Console.WriteLine("Sent:       " + reader.SentOn);
            for (long i = 0; i < recipients; i++)
            {
                Console.WriteLine("Recipient:  " + reader.RecipientType(i) + " " + reader.RecipientName(i) + " <" + reader.RecipientEmail(i) + ">");
            }
            Console.WriteLine("Body:       " + reader.Body.Trim());
            Console.WriteLine("RTF body:   " + reader.RTFBody.Length + " characters");
            Console.WriteLine("HTML body:  " + reader.HTMLBody.Length + " characters");
            Console.WriteLine(reader.HTMLBody);
            string folder = Path.Combine(Path.GetTempPath(), reader.TempGuid);
            for (long i = 0; i < reader.AttachmentCount; i++)
            {
                string saved = Path.Combine(folder, reader.AttachmentFile(i));
                Console.WriteLine("Attachment: " + reader.AttachmentFile(i) + (File.Exists(saved) ? " (" + new FileInfo(saved).Length + " bytes)" : " (missing)"));
            }
            Console.WriteLine("Temp files: " + Directory.GetFiles(folder).Length);
            reader.ClearTempFiles();
            Console.WriteLine("Temp files after ClearTempFiles: " + Directory.GetFiles(folder).Length);
            return 0;
        }

        /// <summary>
        /// A message with To and CC recipients, an RTF body and no HTML body, and two attachments.
        /// </summary>
        private static string MakeSample(string path)
        {
            using (var email = new MsgKit.Email(new MsgKit.Sender("ann.sender@example.com", "Ann Sender"), "Quarterly figures"))
            {
                email.Recipients.AddTo("bob@example.com", "Bob To");
                email.Recipients.AddTo("carol@example.com", "Carol To");
                email.Recipients.AddCc("dave@example.com", "Dave Cc");
                email.SentOn = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Utc);
                email.BodyText = "Hello Bob,\r\nthe figures are attached.\r\nAnn";
                email.BodyRtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20 Hello Bob,\par the figures are {\b attached}.\par Ann}";
                email.Attachments.Add(new MemoryStream(Encoding.UTF8.GetBytes("north;12\r\nsouth;7\r\n")), "figures: Q1?.csv");
                email.Attachments.Add(new MemoryStream(Encoding.UTF8.GetBytes("notes")), "notes.txt");
                email.Save(path);
            }
            return path;
        }
    }
}
