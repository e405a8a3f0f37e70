// Example for 005_MFilesDocUtils: plays the vault script host. It fills a stand-in vault (a folder) with documents it
// makes, then runs the library's jobs through its factories and document classes: Word edits with MFiles_ fields and a
// signature page saved back as new file versions, conversion to PDF with stamps (signed when a certificate is given),
// PDF text capture and replacement, form fields, concatenation, local PDF post-processing, XML to PDF and the date helper.
// Usage: MFilesDocUtilsExample.exe [work folder] [certificate.pfx] [certificate password]
using System;
using System.IO;
using DraneZo;
using DraneZo.Facades;
using MFiles.DocUtils;
using MFilesAPI;

namespace MFilesDocUtilsExample
{
    internal static class Program
    {
        private const int Name = 0, Customer = 1020, DueDate = 1021, Signatures = 1050, SignatureImage = 1051;

        private static int Main(string[] args)
        {
            string work = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "docutils-example"));
            string certificate = args.Length > 1 ? Path.GetFullPath(args[1]) : null;
            string password = args.Length > 2 ? args[2] : "";
            string input = Path.Combine(work, "in"), output = Path.Combine(work, "out");
            if (Directory.Exists(work))
                Directory.Delete(work, true);
            Directory.CreateDirectory(input);
            Directory.CreateDirectory(output);

            // The vault application loads the licences first; with none embedded the libraries stay unlicensed.
            try
            {
                Initialize.LoadLicenses();
            }
            catch (Exception e)
            {
                Console.WriteLine("LoadLicenses: " + e.Message + " (the libraries work unlicensed)");
            }

            // The vault: property definitions, a customer and a signature object, and documents.
            Vault vault = new Vault(Path.Combine(work, "vault"));
            vault.PropertyDefOperations.AddPropertyDef(Name, 0);
            vault.PropertyDefOperations.AddPropertyDef(Customer, 101);
            vault.PropertyDefOperations.AddPropertyDef(DueDate, 0);
            vault.PropertyDefOperations.AddPropertyDef(Signatures, 102);
            ObjVer customer = Create(vault, 101, Props(Name, MFDataType.MFDatatypeText, "Contoso Ltd"));
            ObjVer signature = Create(vault, 102, Props(Name, MFDataType.MFDatatypeText, "Ann Approver, approved 2 March 2026"));
            ObjVer template = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Signature page"),
                SampleFiles.Word(Path.Combine(input, "signature-page.docx"), false, "Electronic signatures", "Signed by: {{MFiles_P1050n1_P0}}", "Document: {{MFiles_P0}}"));
            PropertyValues reportProps = Props(Name, MFDataType.MFDatatypeText, "Quarterly report");
            reportProps.Add(-1, Prop(Customer, MFDataType.MFDatatypeLookup, new Lookup { Item = customer.ID, DisplayValue = "Contoso Ltd" }));
            reportProps.Add(-1, Prop(DueDate, MFDataType.MFDatatypeDate, new DateTime(2026, 3, 31)));
            Lookups signatures = new Lookups();
            signatures.Add(-1, new Lookup { Item = signature.ID, DisplayValue = "Ann Approver" });
            reportProps.Add(-1, Prop(Signatures, MFDataType.MFDatatypeMultiSelectLookup, signatures));
            ObjVer report = Create(vault, 0, reportProps, SampleFiles.Word(Path.Combine(input, "report.docx"), true,
                "{{MFiles_P0}} for {{MFiles_P1020_P0}}", "Due on {{MFiles_P1021}} (object {{MFiles_ID}}, version {{MFiles_Ver}})"));
            ObjVer invoice = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Invoice"), SampleFiles.Pdf(Path.Combine(input, "invoice.pdf"),
                "Invoice INV-1001", "Customer: [[Customer]]", "Amount: 1200.50 EUR", "Data: Customer=Contoso Ltd"));
            string logo = SampleFiles.Png(Path.Combine(input, "logo.png"), "APPROVED");
            ObjVer image = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Logo"), logo);
            ObjVer mail = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Mail"), SampleFiles.Eml(Path.Combine(input, "mail.eml")));
            ObjVer deck = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Deck"), SampleFiles.Pptx(Path.Combine(input, "deck.pptx"), "Quarterly review"));
            ObjVer flow = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Flow"), SampleFiles.Vsdx(Path.Combine(input, "flow.vsdx"), "Process step"));
            ObjVer figures = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Figures"), SampleFiles.Xlsx(Path.Combine(input, "figures.xlsx"), "Month,Sales\nJanuary,100\nFebruary,120\n"));
            ObjVer bundle = Create(vault, 0, Props(Name, MFDataType.MFDatatypeText, "Bundle"),
                SampleFiles.Pdf(Path.Combine(input, "part-b.pdf"), "Part B"), SampleFiles.Pdf(Path.Combine(input, "part-a.pdf"), "Part A"));
            Console.WriteLine("Vault: " + vault.Folder);

            // Word: edits, MFiles_ fields and the signature page, saved back as a new .docx version, then as PDF with stamps.
            ObjVer edit = vault.ObjectOperations.CheckOut(report.ObjID).ObjVer;
            WordDocument word = new Word().GetDocForEditing(vault, edit);
            word.Open();
            word.AcceptAllChanges();
            word.RemoveComments();
            word.Protect("CommentsOnly");
            word.Watermark.Text = "DRAFT";
            word.AddElectronicSignaturePage(template.ID, Signatures, SignatureImage);
            word.UpdateProperties(vault.ObjectPropertyOperations.GetProperties(edit, true));
            word.Save();
            Show(vault, edit, "Word saved");
            word.AddStamp("Controlled copy", 40, 40, 0, "Helvetica", 10, "#C00000");
            word.AddPageNumberWithAnchors("Page {0} of {1}", "right", 40, "bottom", 20, 0, "Helvetica", 9, "#000000", "", false);
            Sign(word.DigitalSignature, certificate, password);
            word.SaveAs("pdf");
            word.Close();
            Show(vault, vault.ObjectOperations.CheckIn(edit).ObjVer, "Word saved as PDF");

            // PDF: text capture, placeholder replacement from the captured values, form fields, stamps; a new version.
            edit = vault.ObjectOperations.CheckOut(invoice.ObjID).ObjVer;
            PdfDocument pdf = new Pdf().GetDocForEditing(vault, edit);
            pdf.Open();
            ICapturedMatches numbers = pdf.CaptureText(@"Invoice (?<number>INV-\d+)", "pure");
            Console.WriteLine("Captured invoice number: " + numbers[0].GetValueOfGroup("number"));
            IDictionaryTextReplacer replacer = pdf.CaptureText(@"(?<key>\w+)=(?<value>[\w ]+)", "pure").GetAsDictionaryTextReplacer("key", "value");
            pdf.ReplaceTextWithDictionaryWithCaptureExpression(replacer, @"\[\[(?<key>\w+)\]\]");
            foreach (IPdfAnnotation field in pdf.GetAllAnnotations())
                Console.WriteLine("Form field {0} on page {1}: \"{2}\" ({3})", field.FullName, field.Page, field.Text, field.Contents);
            pdf.AddStampEx("PAID", 72, 72, 30, "Helvetica", 36, "#008000", "1", false);
            pdf.AddImageStampWithAnchors(logo, "right", 40, "top", 40, 0, null, false);
            Sign(pdf.DigitalSignature, certificate, password);
            pdf.Save();
            pdf.Close();
            Show(vault, vault.ObjectOperations.CheckIn(edit).ObjVer, "PDF saved");

            // Conversion to PDF with stamps: e-mail, slides, diagram, image and workbook.
            Convert(new EmailDocument(), vault, mail, Path.Combine(output, "mail.pdf"), certificate, password);
            Convert(new SlideshowDocument(), vault, deck, Path.Combine(output, "deck.pdf"), certificate, password);
            Convert(new DiagramDocument(), vault, flow, Path.Combine(output, "flow.pdf"), certificate, password);
            Convert(new ImageDocument(), vault, image, Path.Combine(output, "logo.pdf"), certificate, password);
            Convert(new Excel().GetDocForEditing(vault, figures), vault, figures, Path.Combine(output, "figures.pdf"), certificate, password);

            // Concatenation: a vault PDF and a local one; the PDFs of a multi-file object, added to it.
            Pdf pdfs = new Pdf();
            PDFDocumentsOrPaths list = pdfs.GetEmptyPDFList();
            list.Add(vault.ObjectFileOperations.GetFiles(vault.ObjectOperations.GetLatestObjVer(invoice.ObjID, false, true))[1].FileVer);
            list.Add(Path.Combine(output, "mail.pdf"));
            string combined = pdfs.ConcatenatePdfs(vault, list, Path.Combine(output, "combined.pdf"), 0);
            Console.WriteLine("Concatenated: " + combined);
            edit = vault.ObjectOperations.CheckOut(bundle.ObjID).ObjVer;
            FileVer added = pdfs.ConcatenateMultiFilePdfs(vault, edit, true, "Bundle (all parts).pdf");
            Console.WriteLine("Multi-file PDFs concatenated into file " + added);
            Show(vault, vault.ObjectOperations.CheckIn(edit).ObjVer, "Bundle");
            pdfs.SetConcatenationMode(true);
            try
            {
                pdfs.ConcatenatePdfs(vault, list, Path.Combine(output, "combined-pdfnet.pdf"), 0);
            }
            catch (Exception e)
            {
                Console.WriteLine("Concatenation with PDFNet: " + e.Message + " " + (e.InnerException == null ? "" : e.InnerException.Message));
            }

            // Local post-processing: PDF/A-1b with fast web view and an open action; then a copy that forbids copying.
            PdfDocumentLocal local = new PdfDocumentLocal(combined);
            local.Open();
            local.PdfFormat = PdfFormat.PDF_A_1B;
            local.FastWebView = true;
            local.OpenToPage = 2;
            local.OpenToZoomMode = ExplicitDestinationType.PELVILIA;
            local.OpenToZoomLevel = 1.5;
            local.AddPageNumberWithAnchors("{0}/{1}", "center", 0, "bottom", 20, 0, "Courier", 9, "#000000", "", false);
            local.SaveToFile(Path.Combine(output, "combined-pdfa.pdf"));
            local.Privilege = new DocumentPrivilege { AllowPrint = true, AllowScreenReaders = true };
            local.PdfFormat = PdfFormat.v_1_7;
            local.SaveToFile(Path.Combine(output, "combined-protected.pdf"));
            local.Close();
            Console.WriteLine("Local PDFs: combined-pdfa.pdf, combined-protected.pdf");

            // XML to PDF.
            SampleFiles.XmlWithXsl(Path.Combine(input, "orders.xml"), Path.Combine(input, "orders.xsl"));
            pdfs.GeneratePDFFromXML(Path.Combine(input, "orders.xml"), Path.Combine(input, "orders.xsl"), Path.Combine(output, "orders.pdf"));
            Console.WriteLine("XML to PDF: orders.pdf");

            // The date helper, as scripts call it.
            DateTimeHelper dates = new DateTimeHelper { CultureName = "de-DE" };
            TypedValue due = vault.ObjectPropertyOperations.GetProperties(report, true)[reportProps.IndexOf(DueDate)].Value;
            Console.WriteLine("Due date: " + dates.GetDateTimeOfTypedValue(due, "utc", "dddd, d. MMMM yyyy HH:mm K"));
            Console.WriteLine("Today (UTC): " + dates.UtcNow("D"));
            Console.WriteLine("Output: " + output);
            return 0;
        }

        private static void Convert(MFDocument doc, Vault vault, ObjVer objVer, string path, string certificate, string password)
        {
            if (!doc.Initialized)
                doc.Initialize(vault, objVer, vault.ObjectFileOperations.GetFiles(objVer)[1]);
            doc.Open();
            doc.AddStampWithAnchors(doc.File.GetNameForFileSystem(), "center", 0, "top", 20, 0, "Times Roman", 12, "#0000FF", "", false);
            Sign(doc.DigitalSignature, certificate, password);
            doc.SaveToFile(path);
            doc.Close();
            Console.WriteLine("Converted {0} to {1}", doc.File.GetNameForFileSystem(), path);
        }

        private static void Sign(MFiles.DocUtils.DigitalSignature signature, string certificate, string password)
        {
            if (certificate == null)
                return;
            signature.Certificate = certificate;
            signature.Password = password;
            signature.Reason = "Approved";
            signature.Location = "Vault";
        }

        private static ObjVer Create(Vault vault, int type, PropertyValues props, params string[] files)
        {
            return vault.ObjectOperations.CreateObject(type, props, files).ObjVer;
        }

        private static PropertyValue Prop(int def, MFDataType type, object value)
        {
            PropertyValue p = new PropertyValue { PropertyDef = def };
            p.Value.SetValue(type, value);
            return p;
        }

        private static PropertyValues Props(int def, MFDataType type, object value)
        {
            PropertyValues props = new PropertyValues();
            props.Add(-1, Prop(def, type, value));
            return props;
        }

        private static void Show(Vault vault, ObjVer objVer, string what)
        {
            foreach (ObjectFile file in vault.ObjectFileOperations.GetFiles(objVer))
                Console.WriteLine("{0}: object version {1}, file {2} version {3}: {4}", what, objVer.Version, file.ID, file.Version,
                    vault.GetFilePath(file.FileVer));
        }
    }
}
