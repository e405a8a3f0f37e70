using System;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Cells;

namespace MFiles.DocUtils
{
    /// <summary>
    /// A workbook of the vault; saving to a .pdf path renders the sheets and applies stamps and
    /// signature, any other extension saves the workbook in that format.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Guid("5C0B7D0E-3E55-4F0B-9B7A-2C6F4D1A8E31")]
    [ComVisible(true)]
    public class ExcelDocument : MFDocument
    {
        private Workbook _workbook = null;

        public ExcelDocument()
        {
        }

        public override bool Open()
        {
            try
            {
                if (_open)
                    throw new Exception("The document is already open.");

                // The workbook is read from a temp copy of the download, which Close deletes.
                _workbook = new Workbook(saveToTmpFile(this.DownloadStream));
                _open = true;
            }
            catch (Exception ex)
            {
                handleException(ex);
                return false;
            }

            return true;
        }

        [ComVisible(false)]
        public override void UpdateProperties(MFilesAPI.PropertyValues properties)
        {
        }

        public override bool SaveToFile(string path)
        {
            try
            {
                if (Path.GetExtension(path).ToLower() == ".pdf")
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        _workbook.Save(ms, new PdfSaveOptions());
                        postProcessPDF(ms, path);
                    }
                }
                else
                    _workbook.Save(path);
            }
            catch (Exception ex)
            {
                handleException(ex);
                return false;
            }

            return true;
        }

        public override void Close()
        {
            base.Close();

            try
            {
                if (_workbook != null)
                    _workbook.Dispose();
                _workbook = null;
            }
            catch (Exception ex)
            {
                handleException(ex);
            }
        }
    }
}
