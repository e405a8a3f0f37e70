using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using EnterpriseApplications.Tests.Shared;
using MFiles.DocUtils;
using MFilesAPI;
using MFilesDocUtilsExample;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace EnterpriseApplications.Tests.DocUtils
{
    public class WordDocumentTests : DocUtilsTestBase
    {
        private ObjVer customer, signer1, signer2;

        public WordDocumentTests()
        {
            customer = Add(101, Props(Prop(Name, MFDataType.MFDatatypeText, "Contoso Ltd")));
            signer1 = Add(102, Props(Prop(Name, MFDataType.MFDatatypeText, "Ann Approver")));
            signer2 = Add(102, Props(Prop(Name, MFDataType.MFDatatypeText, "Bob Reviewer")));
        }

        private PropertyValues ReportProps(bool signed)
        {
            Lookups signatures = new Lookups();
            if (signed)
            {
                signatures.Add(-1, new Lookup { Item = signer1.ID, DisplayValue = "Ann" });
                signatures.Add(-1, new Lookup { Item = signer2.ID, DisplayValue = "Bob" });
            }
            return Props(Prop(Name, MFDataType.MFDatatypeText, "Quarterly report"),
                Prop(Customer, MFDataType.MFDatatypeLookup, new Lookup { Item = customer.ID, DisplayValue = "Contoso" }),
                Prop(DueDate, MFDataType.MFDatatypeDate, new DateTime(2026, 3, 31, 15, 30, 0)),
                Prop(Approved, MFDataType.MFDatatypeTimestamp, new DateTime(2026, 3, 2, 10, 15, 0)),
                Prop(Reminder, MFDataType.MFDatatypeTime, new DateTime(2000, 1, 1, 9, 45, 0)),
                Prop(Signatures, MFDataType.MFDatatypeMultiSelectLookup, signatures));
        }

        private static string BodyText(string docx)
        {
            using (WordprocessingDocument pkg = WordprocessingDocument.Open(docx, false))
                return string.Concat(pkg.MainDocumentPart.Document.Body.Descendants<W.Text>().Select(t => t.Text));
        }

        [Fact]
        public void EditsAndFieldsAreSavedBackAsTheNextFileVersion()
        {
            ObjVer report = Add(0, ReportProps(false), SampleFiles.Word(In("report.docx"), true, "{{MFiles_P0}} for {{MFiles_P1020_P0}}"));
            ObjVer edit = CheckOut(report);
            WordDocument word = new Word().GetDocForEditing(Vault, edit);
            Assert.True(word.Open());
            word.AcceptAllChanges();
            word.RemoveComments();
            word.Protect("RevisionsOnly");
            word.UpdateProperties(Vault.ObjectPropertyOperations.GetProperties(edit, true));
            Assert.True(word.Save());
            word.Close();

            Assert.Equal(2, File1(edit).Version);
            Assert.Equal(1, File1(report).Version);
            using (WordprocessingDocument pkg = WordprocessingDocument.Open(Path1(edit), false))
            {
                W.Body body = pkg.MainDocumentPart.Document.Body;
                string text = string.Concat(body.Descendants<W.Text>().Select(t => t.Text));
                Assert.Contains("Quarterly report for Contoso Ltd", text);
                Assert.Contains("Changes: inserted text.", text);
                Assert.Empty(body.Descendants<W.InsertedRun>());
                Assert.Empty(body.Descendants<W.CommentReference>());
                W.DocumentProtection protection = pkg.MainDocumentPart.DocumentSettingsPart.Settings.Elements<W.DocumentProtection>().Single();
                Assert.Equal(W.DocumentProtectionValues.TrackedChanges, protection.Edit.Value);
            }
        }

        [Fact]
        public void PropertyPathsResolveLookupsGuidsIndexesAndTypes()
        {
            string guid = Vault.PropertyDefOperations.GetPropertyDef(DueDate).GUID.Replace("-", "").Trim('{', '}');
            string[] names = { "MFiles_PG" + guid, "MFiles_P1020_P0", "MFiles_P1050n2_P0", "MFiles_P1022", "MFiles_P1023", "MFiles_P4242", "MFiles_ID", "MFiles_Ver" };
            ObjVer report = Add(0, ReportProps(true), SampleFiles.Word(In("paths.docx"), false, names.Select(n => "{{" + n + "}}").ToArray()));
            WordDocument word = new Word().GetDocForEditing(Vault, report);
            word.Open();
            word.UpdateProperties(Vault.ObjectPropertyOperations.GetProperties(report, true));

            Func<string, object> value = n => word.CustomDocumentProperties[n].Value;
            Assert.Equal(new DateTime(2026, 3, 31), value(names[0]));
            Assert.Equal("Contoso Ltd", value(names[1]));
            Assert.Equal("Bob Reviewer", value(names[2]));
            Assert.Equal(new DateTime(2026, 3, 2, 10, 15, 0), value(names[3]));
            Assert.Equal(new DateTime(2000, 1, 1, 9, 45, 0).ToShortTimeString(), value(names[4]));
            Assert.Equal("", value(names[5]));
            Assert.Equal(report.ID.ToString(), value(names[6]));
            Assert.Equal("1", value(names[7]));
            word.Close();
        }

        [Fact]
        public void SignaturePageIsAppendedOnlyWhenThereAreSignatures()
        {
            ObjVer template = Add(SampleFiles.Word(In("signature-page.docx"), false, "Signed by {{MFiles_P1050n1_P0}}"));
            foreach (bool signed in new[] { true, false })
            {
                ObjVer report = Add(0, ReportProps(signed), SampleFiles.Word(In("signed.docx"), false, "Body text"));
                WordDocument word = new Word().GetDocForEditing(Vault, report);
                word.Open();
                word.AddElectronicSignaturePage(template.ID, Signatures, 1051);
                word.UpdateProperties(Vault.ObjectPropertyOperations.GetProperties(report, true));
                string saved = In("signed-out.docx");
                word.SaveToFile(saved);
                word.Close();
                Assert.Equal(signed, BodyText(saved).Contains("Signed by Ann Approver"));
            }
        }

        [Fact]
        public void WatermarkStampsAndPageNumbersGoIntoTheSavedPdf()
        {
            ObjVer edit = CheckOut(Add(0, ReportProps(false), SampleFiles.Word(In("draft.docx"), false, "Draft text")));
            WordDocument word = new Word().GetDocForEditing(Vault, edit);
            word.Open();
            word.Watermark.Text = "DRAFT";
            string docx = In("watermarked.docx");
            word.SaveToFile(docx);
            word.AddStamp("Controlled copy", 40, 40, 0, "Helvetica", 10, "#C00000");
            word.AddPageNumberWithAnchors("Page {0} of {1}", "right", 40, "bottom", 20, 0, "Courier", 9, "#000000", "", false);
            Assert.True(word.SaveAs("pdf"));
            word.Close();

            using (WordprocessingDocument pkg = WordprocessingDocument.Open(docx, false))
                Assert.Contains("DRAFT", pkg.MainDocumentPart.HeaderParts.First().Header.OuterXml);
            ObjectFile pdf = File1(edit);
            Assert.Equal("pdf", pdf.Extension);
            string text = Tools.PdfText(Vault.GetFilePath(pdf.FileVer));
            Assert.Contains("Draft text", text);
            Assert.Contains("Controlled copy", text);
            Assert.Contains("Page 1 of 1", text);
        }

        [Fact]
        public void ProtectWithAnUnknownTypeRecordsTheError()
        {
            WordDocument word = new Word().GetDocForEditing(Vault, Add(SampleFiles.Word(In("p.docx"), false, "Text")));
            word.Open();
            word.ThrowExceptions = false;
            word.Protect("everything");
            Assert.StartsWith("Protection type not found.", word.LastError);
            word.Close();
        }
    }
}
