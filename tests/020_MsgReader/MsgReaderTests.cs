using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MsgKit;
using Xunit;

namespace EnterpriseApplications.Tests.OutlookMsg
{
    /// <summary>
    /// Messages are written with MsgKit and read back through the reader; paths are handed over with
    /// backslashes, as the reader expects (MONO_IOMAP=all maps them).
    /// </summary>
    public class MsgReaderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "msgreader-tests-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> guids = new List<string>();

        public MsgReaderTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
            foreach (string guid in guids)
            {
                if (Directory.Exists(Path.Combine(Path.GetTempPath(), guid))) Directory.Delete(Path.Combine(Path.GetTempPath(), guid), true);
            }
        }

        private string Make(string name, Action<Email> fill)
        {
            string path = Path.Combine(folder, name);
            using (var email = new Email(new Sender("ann@example.com", "Ann Sender"), "Quarterly figures"))
            {
                email.Recipients.AddTo("bob@example.com", "Bob To");
                email.Recipients.AddCc("carol@example.com", "Carol Cc");
                email.Recipients.AddBcc("dave@example.com", "Dave Bcc");
                email.BodyText = "Hello Bob, the figures are attached.";
                fill(email);
                email.Save(path);
            }
            return path.Replace('/', '\\');
        }

        private MsgReader.MsgReader Load(string path, bool header = false, bool allowWordHtml = false)
        {
            var reader = new MsgReader.MsgReader();
            reader.TempGuid = Guid.NewGuid().ToString();
            guids.Add(reader.TempGuid);
            reader.NoLDAP(true);
            reader.IncludeHeader = header;
            reader.AllowWordHTML = allowWordHtml;
            reader.LoadFile(path);
            return reader;
        }

        private string TempFolder(MsgReader.MsgReader reader) => Path.Combine(Path.GetTempPath(), reader.TempGuid);

        [Fact]
        public void LoadFileReadsSubjectBodiesSenderDateAndRecipientTypes()
        {
            var sent = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Utc);
            string html = "<html lang=\"en\"><body><p>Hello <b>Bob</b></p></body></html>";
            var reader = Load(Make("full.msg", e => { e.BodyHtml = html; e.SentOn = sent; }));

            Assert.Equal("Quarterly figures", reader.Subject);
            Assert.StartsWith("Hello Bob, the figures are attached.", reader.Body);
            Assert.Equal(html, reader.HTMLBody);
            Assert.Equal("Ann Sender", reader.Sender());
            Assert.Equal("ann@example.com", reader.SenderAddress());
            Assert.Equal(sent.ToLocalTime().ToString(), reader.SentOn);
            Assert.Equal(3, reader.RecipientCount);
            Assert.Equal(new[] { "To", "CC", "BCC" }, new[] { reader.RecipientType(0), reader.RecipientType(1), reader.RecipientType(2) });
            Assert.Equal(new[] { "Bob To", "Carol Cc", "Dave Bcc" }, new[] { reader.RecipientName(0), reader.RecipientName(1), reader.RecipientName(2) });
            Assert.Equal("carol@example.com", reader.RecipientEmail(1));
            Assert.Equal("", reader.RecipientType(3));
            // an html tag without attributes is HTML too
            string bare = "<html><body><p>Hello</p></body></html>";
            Assert.Equal(bare, Load(Make("bare.msg", e => e.BodyHtml = bare)).HTMLBody);
        }

        [Fact]
        public void AttachmentsAreSavedUnderACounterAndAPathSafeName()
        {
            var reader = Load(Make("attach.msg", e =>
            {
                e.Attachments.Add(new MemoryStream(Encoding.UTF8.GetBytes("north;12")), "figures: Q1?.csv");
                e.Attachments.Add(new MemoryStream(Encoding.UTF8.GetBytes("notes")), "notes.txt");
                e.Attachments.Add(new MemoryStream(Encoding.UTF8.GetBytes("long")), new string('x', 220) + ".pdf");
            }));

            Assert.Equal(3, reader.AttachmentCount);
            Assert.Equal("000001_figures_ Q1_.csv", reader.AttachmentFile(0));
            Assert.Equal("000002_notes.txt", reader.AttachmentFile(1));
            Assert.Equal("north;12", File.ReadAllText(Path.Combine(TempFolder(reader), reader.AttachmentFile(0))));
            Assert.Equal("notes", File.ReadAllText(Path.Combine(TempFolder(reader), reader.AttachmentFile(1))));
            // a path of 248 characters or more is cut to the counter and the extension
            Assert.Equal("000003_longfilename.pdf", reader.AttachmentFile(2));
            Assert.Equal("long", File.ReadAllText(Path.Combine(TempFolder(reader), reader.AttachmentFile(2))));
        }

        [Fact]
        public void HtmlBodyIsMadeFromTheRtfBodyWithTheHeaderTableWhenAsked()
        {
            string path = Make("rtf.msg", e =>
            {
                e.Subject = "Q&A <1>";
                e.BodyRtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Figures are {\b attached}.\par}";
            });

            var plain = Load(path);
            Assert.Contains("<strong>attached</strong>", plain.HTMLBody);
            Assert.DoesNotContain("<!-- [[ Fields-->", plain.HTMLBody);

            var withHeader = Load(path, header: true);
            int body = withHeader.HTMLBody.IndexOf("<body>", StringComparison.OrdinalIgnoreCase);
            Assert.Equal(body + "<body>".Length, withHeader.HTMLBody.IndexOf("<!-- [[ Fields-->"));
            Assert.Contains(">Q&#38;A &#60;1&#62;<!-- field: -->", withHeader.HTMLBody);
            Assert.Contains(">Bob To<br>Carol Cc<br>Dave Bcc", withHeader.HTMLBody);
            Assert.Contains("<strong>attached</strong>", withHeader.HTMLBody);
            string saved = Assert.Single(Directory.GetFiles(TempFolder(withHeader), "*.html"));
            Assert.Equal(withHeader.HTMLBody, File.ReadAllText(saved));
        }

        [Fact]
        public void PlainTextMessageGetsRtfAndHtmlMadeFromItsText()
        {
            var reader = Load(Make("text.msg", e => { }));

            Assert.StartsWith(@"{\rtf", reader.RTFBody);
            Assert.Contains("Hello Bob, the figures are attached.", reader.RTFBody);
            Assert.Contains("Hello Bob, the figures are attached.", reader.HTMLBody);
            Assert.Contains("<html", reader.HTMLBody);
        }

        [Fact]
        public void WordHtmlIsReplacedUnlessAllowed()
        {
            string word = "<html xmlns:w=\"urn:schemas-microsoft-com:office:word\"><body><p>from Word</p></body></html>";
            string path = Make("word.msg", e => e.BodyHtml = word);

            Assert.DoesNotContain("from Word", Load(path).HTMLBody);
            Assert.Contains("Hello Bob", Load(path).HTMLBody);
            Assert.Equal(word, Load(path, allowWordHtml: true).HTMLBody);
        }

        [Fact]
        public void ClearTempFilesDeletesTheSavedAttachmentsAndGeneratedBodies()
        {
            var reader = Load(Make("clear.msg", e =>
            {
                e.BodyRtf = @"{\rtf1\ansi Figures.\par}";
                e.Attachments.Add(new MemoryStream(Encoding.UTF8.GetBytes("notes")), "notes.txt");
            }));
            Assert.Equal(3, Directory.GetFiles(TempFolder(reader)).Length); // attachment, .rtf and .html

            reader.ClearTempFiles();

            Assert.Empty(Directory.GetFiles(TempFolder(reader)));
        }

        [Fact]
        public void FileThatIsNoMessageLeavesTheFieldsBlank()
        {
            string path = Path.Combine(folder, "broken.msg");
            File.WriteAllText(path, "not a compound file");

            var reader = Load(path.Replace('/', '\\'));

            Assert.Equal("", reader.Subject);
            Assert.Equal("", reader.Body);
            Assert.Equal("", reader.HTMLBody);
            Assert.Equal("", reader.Sender());
            Assert.NotEqual("", reader.SentOn);
        }

        [Fact]
        public void OverriddenFromAddressLosesItsBracketsAndSkipsTheLookup()
        {
            var reader = new MsgReader.MsgReader();
            reader.TempGuid = Guid.NewGuid().ToString();
            guids.Add(reader.TempGuid);
            reader.OverrideFromAddress("Ann Other <ann.other@example.org>");

            reader.LoadFile(Make("override.msg", e => { }));

            Assert.Equal("ann.other@example.org", reader.SenderAddress());
            Assert.Equal("Ann Sender", reader.Sender());

            reader.OverrideFromAddress("<ann.other@example.org>");
            Assert.Equal("ann.other@example.org", reader.SenderAddress());
        }
    }
}
