using System;
using System.IO;
using Aspose.Email;
using ZenbeMex;
using MFilesAPI;
using ZenbeMex.Saving;

namespace MFiles.DocUtils
{
    /// <summary>
    /// Email document converter implementation. Converts email documents into PDF format files.
    /// </summary>
    public class EmailDocument : MFDocument
    {
        /// <summary>
        /// Aspose email object.
        /// </summary>
        private MailMessage _message;

        public EmailDocument()
        {
        }

        /// <summary>
        /// Opens the email for conversion operations.
        /// </summary>
        /// <returns>Returns true on success, false on fail.</returns>
        public override bool Open()
        {
            try
            {
                // A second Open is refused rather than reloading the message over the first.
                if (this._open)
                    throw new Exception("The document is already open.");

                // The extension is compared in lower case, so "MSG" and "msg" select the same
                // loader.
                var extension = this.File.Extension.ToLower();
                Aspose.Email.LoadOptions loadOptions = null;
                // An extension other than msg, eml or emlx leaves loadOptions null and the load
                // call decides the format.
                if (extension == "msg")
                {
                    loadOptions = new MsgLoadOptions();
                }
                else if (extension == "eml")
                {
                    loadOptions = new EmlLoadOptions();
                }
                else if (extension == "emlx")
                {
                    loadOptions = new EmlxLoadOptions();
                }
                this._message = MailMessage.Load(this.DownloadStream, loadOptions);
                this._open = true;
            }
            catch (Exception e)
            {
                this.handleException(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used for updating the document properties prior to conversion.
        /// </summary>
        /// <param name="properties">Property values for document to update.</param>
        public override void UpdateProperties(PropertyValues properties)
        {
        }

        /// <summary>
        /// Saves the open email as a PDF format file to the specified output target path and closes the conversion object.
        /// </summary>
        /// <param name="path">The output target path.</param>
        /// <returns>Returns true on success, false on fail.</returns>
        public override bool SaveToFile(string path)
        {
            try
            {
                // MsgLoadOptions/MhtmlLoadOptions load email - it's easier to convert into Word Document than to PDF directly
                using (var msgStream = new MemoryStream())
                {
                    // The message is written as MHTML, which ZenbeMex can read, and rewound so
                    // the load below starts at the first byte.
                    this._message.Save(msgStream, Aspose.Email.SaveOptions.DefaultMhtml);
                    msgStream.Position = 0;

                    ZenbeMex.LoadOptions loadOptions = new ZenbeMex.LoadOptions();
                    loadOptions.LoadFormat = LoadFormat.Mhtml;
                    ZenbeMex.Document doc = new ZenbeMex.Document(msgStream, loadOptions);

                    using (var outStream = new MemoryStream())
                    {
                        PdfSaveOptions pdfOptions = new PdfSaveOptions();
                        // Compliance is set on the Words save so the PDF is produced in the
                        // requested conformance level in one step.
                        pdfOptions.Compliance = (ZenbeMex.Saving.PdfCompliance)this.PdfComplianceMode;
                        pdfOptions.SaveFormat = SaveFormat.Pdf;

                        doc.Save(outStream, pdfOptions);
                        // Stamping and signing happen after rendering, on the finished PDF bytes.
                        this.postProcessPDF(outStream, path);
                    }
                }

                // Close runs on both paths so the message is released even when conversion fails.
                this.Close();

                return true;
            }
            catch (Exception e)
            {
                this.Close();
                this.handleException(e);
                return false;
            }
        }
    }
}
