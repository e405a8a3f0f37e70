using System;
using System.Globalization;
using System.IO;
using DraneZo;
using DraneZo.Facades;
using EnterpriseApplications.Tests.Shared;
using MFiles.DocUtils;
using MFilesAPI;
using MFilesDocUtilsExample;
using Xunit;

namespace EnterpriseApplications.Tests.DocUtils
{
    public class PdfToolsTests : DocUtilsTestBase
    {
        [Fact]
        public void VaultAndLocalPdfsAreConcatenatedWithoutSignatures()
        {
            string pfx = SampleFiles.Pfx(In("cert.pfx"), "secret");
            PdfDocumentLocal signed = new PdfDocumentLocal(SampleFiles.Pdf(In("signed.pdf"), "Signed part"));
            signed.Open();
            signed.DigitalSignature.Certificate = pfx;
            signed.DigitalSignature.Password = "secret";
            signed.SaveToFile(In("signed.pdf"));
            signed.Close();
            ObjVer vaultPdf = Add(In("signed.pdf"));

            Pdf pdf = new Pdf();
            PDFDocumentsOrPaths list = pdf.GetEmptyPDFList();
            list.Add(File1(vaultPdf).FileVer);
            list.Add(SampleFiles.Pdf(In("local.pdf"), "Local part"));
            string output = pdf.ConcatenatePdfs(Vault, list, In("combined"), 1);

            Assert.Equal(In("combined.pdf"), output);
            string text = Tools.PdfText(output);
            Assert.True(text.IndexOf("Signed part") < text.IndexOf("Local part"));
            Assert.Contains("Pages:           2", Tools.PdfInfo(output));
            Assert.Contains("does not contain any signatures", Tools.Run("pdfsig", "\"" + output + "\""));

            pdf.SetConcatenationMode(true);
            Exception refused = Assert.ThrowsAny<Exception>(() => pdf.ConcatenatePdfs(Vault, list, In("pdfnet.pdf"), 0));
            Assert.Equal("Error while initializing PDFTron component with license.", refused.Message);
        }

        [Fact]
        public void MultiFilePdfsAreJoinedInTitleOrderAndAddedToTheObject()
        {
            File.WriteAllText(In("notes.txt"), "Notes");
            ObjVer bundle = Add(SampleFiles.Pdf(In("part-b.pdf"), "Part B"), In("notes.txt"), SampleFiles.Pdf(In("part-a.pdf"), "Part A"));
            ObjVer edit = CheckOut(bundle);
            FileVer added = new Pdf().ConcatenateMultiFilePdfs(Vault, edit, true, "all.pdf");

            ObjectFiles files = Vault.ObjectFileOperations.GetFiles(edit);
            Assert.Equal(4, files.Count);
            Assert.Equal("all", files[4].Title);
            string text = Tools.PdfText(Vault.GetFilePath(added));
            Assert.True(text.IndexOf("Part A") < text.IndexOf("Part B"));
            Assert.Contains("Form:            AcroForm", Tools.PdfInfo(Vault.GetFilePath(added)));
            Assert.Null(new Pdf().ConcatenateMultiFilePdfs(Vault, bundle, false, In("local-all.pdf")));
            Assert.True(File.Exists(In("local-all.pdf")));
        }

        [Fact]
        public void LocalPdfIsConvertedEncryptedAndOpensAtItsPage()
        {
            PDFDocumentsOrPaths parts = new PDFDocumentsOrPaths();
            parts.Add(SampleFiles.Pdf(In("a.pdf"), "First page"));
            parts.Add(SampleFiles.Pdf(In("b.pdf"), "Second page"));
            PdfDocumentLocal local = new PdfDocumentLocal(new Pdf().ConcatenatePdfs(Vault, parts, In("local.pdf"), 0));
            local.Open();
            local.PdfFormat = PdfFormat.PDF_A_1B;
            local.FastWebView = true;
            local.OpenToPage = 9;
            local.OpenToZoomMode = ExplicitDestinationType.PELVILIA;
            local.OpenToZoomLevel = -1.5;
            local.SaveToFile(In("archive.pdf"));
            local.PdfFormat = PdfFormat.v_1_7;
            local.Privilege = new DocumentPrivilege { AllowPrint = true };
            local.SaveToFile(In("protected.pdf"));
            local.Close();

            Assert.Contains("PDF version:     1.4", Tools.PdfInfo(In("archive.pdf")));
            string archive = File.ReadAllText(In("archive.pdf"));
            Assert.Matches(@"/OpenAction\s*\[\s*\d+ 0 R\s*/XYZ 0 [\d.]+ 1.5\]", archive);
            Assert.Contains("<pdfaid:part>1</pdfaid:part>", archive);
            Assert.Contains("<pdfaid:conformance>B</pdfaid:conformance>", archive);
            Assert.Contains("Encrypted:       yes (print:yes copy:no", Tools.PdfInfo(In("protected.pdf")));
            Assert.Contains("Form:            AcroForm", Tools.PdfInfo(In("protected.pdf")));
            Assert.Throws<Exception>(() => new PdfDocumentLocal(In("missing.pdf")));
        }

        [Fact]
        public void SignedLocalPdfKeepsItsProtectionAndPdfAPart()
        {
            PdfDocumentLocal local = new PdfDocumentLocal(SampleFiles.Pdf(In("plain.pdf"), "To sign"));
            local.Open();
            local.PdfFormat = PdfFormat.PDF_A_2B;
            local.Privilege = new DocumentPrivilege { AllowPrint = true };
            local.DigitalSignature.Certificate = SampleFiles.Pfx(In("cert.pfx"), "secret");
            local.DigitalSignature.Password = "secret";
            Assert.True(local.SaveToFile(In("signed.pdf")));
            local.Close();

            Assert.Contains("Encrypted:       yes (print:yes copy:no", Tools.PdfInfo(In("signed.pdf")));
            Assert.Contains("<pdfaid:part>2</pdfaid:part>", Tools.Run("pdfinfo", "-meta \"" + In("signed.pdf") + "\""));
            Assert.Contains("Signature is Valid", Tools.Run("pdfsig", "\"" + In("signed.pdf") + "\""));
        }

        [Fact]
        public void XmlIsLaidOutThroughItsStylesheet()
        {
            SampleFiles.XmlWithXsl(In("orders.xml"), In("orders.xsl"));
            Assert.Equal("", new Pdf().GeneratePDFFromXML(In("orders.xml"), In("orders.xsl"), In("orders.pdf")));
            Assert.Contains("Order 1002: Fabrikam, 89.90 EUR", Tools.PdfText(In("orders.pdf")));
            Assert.Throws<ArgumentNullException>(() => new Pdf().GeneratePDFFromXML(In("orders.xml"), "", null));
        }

        [Fact]
        public void ReplacerFormatsPadsAndFindsKeys()
        {
            DictionaryTextReplacer replacer = new DictionaryTextReplacer { ReplacementFormat = "<{0}>", PaddingMode = "Left", PaddingCharacter = "." };
            replacer.Add("Name", "Ann");
            Assert.Equal("...<Ann>", replacer.GetReplacement("Name", "[[Name]]"));
            replacer.PaddingMode = "right";
            Assert.Equal("<Ann>...", replacer.GetReplacement("Name", "[[Name]]"));
            replacer.PaddingMode = "centre";
            Assert.Throws<ApplicationException>(() => replacer.GetReplacement("Name", "x"));
            Assert.Equal("Name", replacer.GetKeyFromPlaceholder("[[Name]]", @"\[\[(?<key>\w+)\]\]"));
            Assert.Null(replacer.GetKeyFromPlaceholder("plain", @"\[\[(?<key>\w+)\]\]"));
            Assert.Throws<ArgumentException>(() => replacer.GetKeyFromPlaceholder("[[Name]]", @"\[\[\w+\]\]"));
        }

        [Theory]
        [InlineData("utc", "yyyy-MM-ddTHH:mmK", "2026-03-31T15:30Z")]
        [InlineData(" Unspecified ", "yyyy-MM-ddTHH:mmK", "2026-03-31T15:30")]
        [InlineData("", "dddd, d. MMMM yyyy", "Dienstag, 31. März 2026")]
        public void DatesAreFormattedInTheChosenCultureAndKind(string kind, string format, string expected)
        {
            DateTimeHelper helper = new DateTimeHelper { CultureName = "de-DE" };
            Assert.Equal(expected, helper.GetDateTimeOfTypedValue(Value(MFDataType.MFDatatypeTimestamp, new DateTime(2026, 3, 31, 15, 30, 0)), kind, format));
            Assert.Equal(expected, helper.GetDateTimeOfTypedValue(Value(MFDataType.MFDatatypeDate, new DateTime(2026, 3, 31, 15, 30, 0)), kind, format));
        }

        [Fact]
        public void DateHelperRefusesOtherTypesAndKinds()
        {
            DateTimeHelper helper = new DateTimeHelper { CultureName = "en-US" };
            CultureInfo before = CultureInfo.CurrentCulture;
            Assert.Throws<ArgumentException>(() => helper.GetDateTimeOfTypedValue(Value(MFDataType.MFDatatypeText, "2026-03-31"), "utc", "d"));
            Assert.Throws<ArgumentException>(() => helper.GetDateTimeOfTypedValue(Value(MFDataType.MFDatatypeDate, DateTime.Now), "server", "d"));
            Assert.Equal(before, CultureInfo.CurrentCulture);
            Assert.Equal(DateTime.UtcNow.ToString("yyyy-MM-dd"), helper.UtcNow("yyyy-MM-dd"));
        }
    }
}
