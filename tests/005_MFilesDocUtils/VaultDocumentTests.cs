using System;
using System.IO;
using System.Linq;
using EnterpriseApplications.Tests.Shared;
using MFiles.DocUtils;
using MFilesAPI;
using MFilesDocUtilsExample;
using Xunit;

namespace EnterpriseApplications.Tests.DocUtils
{
    public class VaultDocumentTests : DocUtilsTestBase
    {
        private string Invoice()
        {
            return SampleFiles.Pdf(In("invoice.pdf"), "Invoice INV-1001", "Customer: [[Customer]]", "Data: Customer=Contoso Ltd");
        }

        [Fact]
        public void CapturedTextReplacesPlaceholdersAndIsSavedBack()
        {
            ObjVer edit = CheckOut(Add(Invoice()));
            PdfDocument pdf = new Pdf().GetDocForEditing(Vault, edit);
            pdf.Open();
            Assert.Equal("INV-1001", pdf.CaptureText(@"Invoice (?<number>INV-\d+)", "pure")[0].GetValueOfGroup("number"));
            IDictionaryTextReplacer replacer = pdf.CaptureText(@"(?<key>\w+)=(?<value>[\w ]+)", " RAW ").GetAsDictionaryTextReplacer("key", "value");
            pdf.ReplaceTextWithDictionaryWithCaptureExpression(replacer, @"\[\[(?<key>\w+)\]\]");
            Assert.True(pdf.Save());
            pdf.Close();

            Assert.Equal(2, File1(edit).Version);
            string text = Tools.PdfText(Path1(edit));
            Assert.Contains("Customer: Contoso Ltd", text);
            Assert.DoesNotContain("[[", text);
            Assert.Throws<ArgumentException>(() => pdf.CaptureText("x", "formatted"));
        }

        [Fact]
        public void FormFieldsAreReadWithTheirShownText()
        {
            PdfDocument pdf = new Pdf().GetDocForEditing(Vault, Add(Invoice()));
            pdf.Open();
            PdfAnnotations fields = pdf.GetAllAnnotations();
            Assert.Equal(1, fields.Count);
            Assert.Equal("Approved", fields[0].Text);
            Assert.Equal(1, fields[0].Page);
            Assert.Same(fields[0], fields.GetAnnotationByFullName(" approval".Trim()));
            Assert.Equal(1, fields.GetAnnotationsWithText("APPROVED").Count);
            Assert.Null(fields.GetAnnotationByFullName("Other"));
            pdf.Close();
        }

        [Fact]
        public void ConvertedPdfIsStampedAndSigned()
        {
            string pfx = SampleFiles.Pfx(In("cert.pfx"), "secret");
            ImageDocument image = new ImageDocument();
            ObjVer objVer = Add(SampleFiles.Png(In("logo.png"), "LOGO"));
            image.Initialize(Vault, objVer, File1(objVer));
            Assert.True(image.Open());
            image.AddStampWithAnchors("Scanned copy", "center", 0, "top", 10, 0, "Times Roman", 10, "#0000FF", "", false);
            image.AddImageStampEx(SampleFiles.Png(In("stamp.png"), "OK"), 10, 10, 0, "1", false);
            image.DigitalSignature.Certificate = pfx;
            image.DigitalSignature.Password = "secret";
            image.DigitalSignature.Reason = "Approved";
            string pdf = In("logo.pdf");
            Assert.True(image.SaveToFile(pdf));

            Assert.Contains("Scanned copy", Tools.PdfText(pdf));
            Assert.Equal(2, Tools.PdfImages(pdf).Sum());
            string signatures = Tools.Run("pdfsig", "\"" + pdf + "\"");
            Assert.Contains("CN=DocUtils Example", signatures);
        }

        [Fact]
        public void WorkbookIsConvertedAndSavedBack()
        {
            ObjVer edit = CheckOut(Add(SampleFiles.Xlsx(In("figures.xlsx"), "Month,Sales\nJanuary,100\n")));
            ExcelDocument excel = new Excel().GetDocForEditing(Vault, edit);
            Assert.True(excel.Open());
            excel.AddStamp("Figures", 20, 20, 0, "Helvetica", 10, "#000000");
            string pdf = In("figures.pdf");
            Assert.True(excel.SaveToFile(pdf));
            Assert.True(excel.Save());
            excel.Close();

            string text = Tools.PdfText(pdf);
            Assert.Contains("January", text);
            Assert.Contains("Figures", text);
            Assert.Equal(2, File1(edit).Version);
            Assert.Equal("PK", new string(File.ReadAllBytes(Path1(edit)).Take(2).Select(b => (char)b).ToArray()));
        }

        [Fact]
        public void StampsGoOnTheirPagesAndBadArgumentsAreRefused()
        {
            PDFDocumentsOrPaths parts = new PDFDocumentsOrPaths();
            for (int i = 1; i <= 3; i++)
                parts.Add(SampleFiles.Pdf(In("page" + i + ".pdf"), "Page text " + i));
            string three = new Pdf().ConcatenatePdfs(Vault, parts, In("three"), 0);
            PdfDocumentLocal local = new PdfDocumentLocal(three);
            local.Open();
            local.AddStampEx("STAMPED", 100, 100, 0, "Helvetica", 12, "#FF0000", "2-3", false);
            local.AddPageNumberWithAnchors("{0}/{1}", "center", 0, "bottom", 20, 0, "Courier", 9, "black", "1,3", false);
            string output = In("stamped.pdf");
            Assert.True(local.SaveToFile(output));

            Assert.Equal(new[] { false, true, true }, new[] { 1, 2, 3 }.Select(p => Tools.PdfText(output, p).Contains("STAMPED")));
            Assert.Equal(new[] { true, false, true }, new[] { 1, 2, 3 }.Select(p => Tools.PdfText(output, p).Contains(p + "/3")));
            Assert.Throws<ArgumentException>(() => local.AddStampWithAnchors("x", "middle", 0, "top", 0, 0, "Helvetica", 9, "#000000", "", false));
            Exception color = Assert.ThrowsAny<Exception>(() => local.AddStampEx("x", 0, 0, 0, "Helvetica", 9, "#GG0000", "", false));
            Assert.Contains("'#GG0000' is not properly formatted", color.Message);
            local.Close();

            PdfDocumentLocal notImage = new PdfDocumentLocal(three);
            notImage.Open();
            notImage.AddImageStamp(In("page1.pdf"), 0, 0, 0);
            Assert.Equal("Unsupported file type pdf.", Assert.Throws<Exception>(() => notImage.SaveToFile(output)).Message);
        }

        [Fact]
        public void OpenFallsBackToThePreviousVersionWhenTheFileIsMissing()
        {
            ObjVer edit = CheckOut(Add(SampleFiles.Pdf(In("v1.pdf"), "First version")));
            Vault.ObjectFileOperations.UploadFile(File1(edit).ID, 1, SampleFiles.Pdf(In("v2.pdf"), "Second version"));
            File.Delete(Path1(edit));

            PdfDocument pdf = new Pdf().GetDocForEditing(Vault, edit);
            Assert.True(pdf.OpenWithFallback());
            Assert.Equal(1, pdf.CaptureText("First version", "pure").Count);
            pdf.Close();

            ObjVer lost = Add(SampleFiles.Pdf(In("lost.pdf"), "Lost"));
            File.Delete(Path1(lost));
            PdfDocument missing = new Pdf().GetDocForEditing(Vault, lost);
            Assert.False(missing.OpenWithFallback());
            Assert.Equal(181u, Assert.Throws<MFilesException>(() => missing.Open()).ErrorCode);
        }

        [Fact]
        public void VaultErrorsAreReportedAndFileCountsChecked()
        {
            ObjVer invoice = Add(Invoice());
            PdfDocument pdf = new Pdf().GetDocForEditing(Vault, invoice);
            pdf.Open();
            Exception e = Assert.ThrowsAny<Exception>(() => pdf.Save());
            Assert.IsType<MFilesException>(e.InnerException);
            pdf.ThrowExceptions = false;
            Assert.False(pdf.Save());
            Assert.Contains("is not checked out", pdf.LastError);
            pdf.Close();

            ObjVer two = Add(In("invoice.pdf"), SampleFiles.Pdf(In("second.pdf"), "Second"));
            Assert.Throws<ArgumentException>(() => new Word().GetDocForEditing(Vault, two));
            Assert.Equal(2, new Pdf().GetDocsForEditing(Vault, two).Count);
        }
    }
}
