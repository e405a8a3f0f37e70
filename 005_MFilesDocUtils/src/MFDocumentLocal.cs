using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Facades;
using DraneZo.Forms;

namespace MFiles.DocUtils
{
    /// <summary>
    /// A Document provides methods to open, update and save a PDF-document
    /// by converting the corresponding object-file into PDF document.
    /// </summary>

    [ClassInterface(ClassInterfaceType.None)]
    public abstract class MFDocumentLocal
    {
        private bool _throwExs = true;
        protected internal bool _open = false;
        protected DigitalSignature _digSig = null;
        private string _err = "";
        private MFStamps m_stamps = new MFStamps();
        private List<string> _tmpFiles = new List<string>();

        #region Properties
        protected string LocalPath { get; set; }

        /// <summary>
        /// Is document open on memory.
        /// </summary>
        /// <returns>Returns true if the document is open and false on fail.</returns>
        public bool IsOpen
        {
            get{return this._open;}
        }

        /// <summary>
        /// Gets and sets the throw exception property. 
        /// True if the errors throws exceptions.
        /// </summary>
        public bool ThrowExceptions
        {
            get { return this._throwExs; }
            set { this._throwExs = value; }
        }

        /// <summary>
        /// Error messages that are catched to the DocumentClass.LastError.
        /// </summary>
        public string LastError
        {
            get { return this._err; }
        }

        public DigitalSignature DigitalSignature
        {
            get
            {
                if (this._digSig == null)
                    this._digSig = new DigitalSignature();
                return this._digSig;
            }
        }

        internal MFStamps Stamps
        {
            get { return this.m_stamps; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the object file for convert operations.
        /// </summary>
        /// <returns>Returns true on success, false on fail.</returns>
        public abstract bool Open();

        /// <summary>
        /// Saves the document as a PDF file to the given path.
        /// </summary>
        /// <param name="path">The output path.</param>
        /// <returns>Returns true on success, false on fail.</returns>
        public abstract bool SaveToFile(string path);

        /// <summary>
        /// Adds a new text with X-Y-coordinate to the PDF.
        /// </summary>
        /// <param name="text">The added text.</param>
        /// <param name="x">X-coordinate of the text position in the document.</param>
        /// <param name="y">Y-coordinate of the text position in the document.</param>
        /// <param name="rotation">Text rotation in degrees.</param>
        /// <param name="fontName">Text font name like "Arial".</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="fontColor">Hex-code of the font color.</param>
        public void AddStamp(string text, float x, float y, float rotation, string fontName,
            int fontSize, string fontColor)
        {
            // Plain stamps go on the background of all pages, with null pages meaning every page.
            this.AddStampEx(text, x, y, rotation, fontName, fontSize, fontColor, null, true);
        }

        /// <summary>
        /// Add a new text with X-Y-coordinate with explicit targeting to PDF. Pages are separated
        /// by commas. Text can only be added in the background of content.
        /// </summary>
        /// <param name="text">The added text.</param>
        /// <param name="x">X-coordinate of the text position in the document.</param>
        /// <param name="y">Y-coordinate of the text position in the document.</param>
        /// <param name="rotation">Text rotation in degrees.</param>
        /// <param name="fontName">Text font name like "Arial".</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="fontColor">Hex-code of the font color.</param>
        /// <param name="pages">Page numbers where to apply the stamp, separated by a comma, or empty for all pages.</param>
        /// <param name="onBackground">Whether or not to apply the stamp as a background.</param>
        public void AddStampEx(string text, float x, float y, float rotation, string fontName,
            int fontSize, string fontColor, string pages, bool onBackground)
        {
            // Empty anchors leave positioning to the stamp implementation with x and y as given.
            this.AddStampWithAnchors(text, "", x, "", y, rotation, fontName, fontSize, fontColor, pages, onBackground);
        }

        /// <summary>
        /// Adds a new text at a position in the document, with specified anchor points.
        /// The position for stamping is given using two anchor points such as left-top etc.
        /// in the doucment. The actual stamping point locates using this anchor and an 
        /// X-Y-offset.
        /// </summary>
        /// <param name="text">The added text.</param>
        /// <param name="horizontalAnchor">
        /// Horizontal anchor point text can be: 
        /// 0 = left 
        /// 1 = center
        /// 2 = right</param>
        /// <param name="x">X-coordinate of the text position in the document.</param>
        /// <param name="verticalAnchor">
        /// Vertical anchor point text: 
        /// 0 = top
        /// 1 = middle
        /// 2 = bottom
        /// </param>
        /// <param name="y">Y-coordinate of the text position in the document.</param>
        /// <param name="rotation">Text rotation in degrees.</param>
        /// <param name="fontName">Text font name like "Arial".</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="fontColor">Hex-code of the font color.</param>
        /// <param name="pages">Page numbers where to apply the stamp, 
        /// separated by a comma, or empty for all pages.</param>
        /// <param name="onBackground">Whether or not to apply the stamp as a background.</param>
        /// <param name="opacity">The opacity value, as a percentage where 0 is transparent and 100 is opaque.</param>
        public void AddStampWithAnchors(string text, string horizontalAnchor, float x, string verticalAnchor, 
            float y, float rotation, string fontName, int fontSize, string fontColor, string pages, bool onBackground, int opacity = 100)
        {
            try
            {
                this.Stamps.AddStampEx(text, horizontalAnchor, x, verticalAnchor, y, rotation, fontName, fontSize, fontColor, pages, onBackground, opacity);
            }
            catch (Exception e)
            {
                handleException(e);
            }
        }

        /// <summary>
        /// Adds a new page number text at a position in the document, with specified anchor points.
        /// The position for stamping is given using two anchor points such as left-top etc.
        /// in the doucment. The actual stamping point locates using this anchor and an 
        /// X-Y-offset.
        /// </summary>
        /// <param name="format">The format specifier for the pgae number text, the keyword {page_number} is replaced in-line with the actual value for the page number.</param>
        /// <param name="horizontalAnchor">
        /// Horizontal anchor point text can be: 
        /// 0 = left 
        /// 1 = center
        /// 2 = right</param>
        /// <param name="x">X-coordinate of the text position in the document.</param>
        /// <param name="verticalAnchor">
        /// Vertical anchor point text: 
        /// 0 = top
        /// 1 = middle
        /// 2 = bottom
        /// </param>
        /// <param name="y">Y-coordinate of the text position in the document.</param>
        /// <param name="rotation">Text rotation in degrees.</param>
        /// <param name="fontName">Text font name like "Arial".</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="fontColor">Hex-code of the font color.</param>
        /// <param name="pages">Page numbers where to apply the stamp, 
        /// separated by a comma, or empty for all pages.</param>
        /// <param name="onBackground">Whether or not to apply the stamp as a background.</param>
        /// <param name="opacity">The opacity value, as a percentage where 0 is transparent and 100 is opaque.</param>
        public void AddPageNumberWithAnchors(string format, string horizontalAnchor, float x, string verticalAnchor, 
            float y, float rotation, string fontName, int fontSize, string fontColor, string pages, bool onBackground, int opacity = 100)
        {
            try
            {
                this.Stamps.AddPageNumber(format, horizontalAnchor, x, verticalAnchor, y, rotation, fontName, fontSize, fontColor, pages, onBackground, opacity);
            }
            catch (Exception e)
            {
                handleException(e);
            }
        }

        /// <summary>
        /// Add a new image to the location in the PDF.
        /// </summary>
        /// <param name="imgPath">The path on disk where the image is.</param>
        /// <param name="x">X-coordinate of the top-left corner of the image.</param>
        /// <param name="y">Y-coordinate of the top-left corner of the image.</param>
        /// <param name="rotation">Image rotation in degrees.</param>
        public void AddImageStamp(string imgPath, float x, float y, float rotation)
        {
            this.AddImageStampEx(imgPath, x, y, rotation, null, true, 100);
        }

        /// <summary>
        /// Add a new image to a specific page in the PDF.
        /// </summary>
        /// <param name="imgPath">The path on disk where the image is.</param>
        /// <param name="x">X-coordinate of the top-left corner of the image.</param>
        /// <param name="y">Y-coordinate of the top-left corner of the image.</param>
        /// <param name="rotation">Image rotation in degrees.</param>
        /// <param name="pages">Page numbers where to apply the stamp, separated by a comma, or empty for all pages.</param>
        /// <param name="onBackground">Whether or not to apply the stamp as a background.</param>
        /// <param name="opacity">The opacity value, as a percentage where 0 is transparent and 100 is opaque.</param>
        public void AddImageStampEx(string imgPath, float x, float y, float rotation, string pages, bool onBackground, int opacity = 100)
        {
            this.AddImageStampWithAnchors(imgPath, "", x, "", y, rotation, pages, onBackground, opacity);
        }

        /// <summary>
        /// Add a new image to the document at a position given using anchor points.
        /// The position for stamping in the document is given using two anchor points such as left-top etc.
        /// in the doucment. The actual stamping point locates using this anchor and an 
        /// X-Y-offset.
        /// </summary>
        /// <param name="imgPath">The path on disk where the image is.</param>
        /// <param name="horizontalAnchor">
        /// Horizontal anchor point text can be: 
        /// 0 = left 
        /// 1 = center
        /// 2 = right
        /// </param>
        /// <param name="x">X-coordinate of the top-left corner of the image.</param>
        /// <param name="verticalAnchor">
        /// Vertical anchor point text: 
        /// 0 = top
        /// 1 = middle
        /// 2 = bottom
        /// </param>
        /// <param name="y">X-coordinate of the top-left corner of the image.</param>
        /// <param name="rotation">Image rotation in degrees.</param>
        /// <param name="pages">Page numbers where to apply the stamp, 
        /// separated by a comma, or empty for all pages.</param>
        /// <param name="onBackground">Whether or not to apply the stamp as a background.</param>
        /// <param name="opacity">The opacity value, as a percentage where 0 is transparent and 100 is opaque.</param>
        public void AddImageStampWithAnchors(string imgPath, string horizontalAnchor, float x, string verticalAnchor, float y, float rotation, string pages, bool onBackground,  int opacity = 100)
        {
            try
            {
                m_stamps.AddImageStampEx(imgPath, horizontalAnchor, x, verticalAnchor, y, rotation, pages, onBackground, opacity);
            }
            catch (Exception e)
            {
                this.handleException(e);
            }
        }

        /// <summary>
        /// Saves the created pdf-object file to the disk.
        /// </summary>
        /// <returns>Returns true if the operation succeeded and false on fail.</returns>
        public virtual bool Save()
        {
            try 
            { 
                return save();
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
        }

        public virtual void Close()
        {
            try
            {
                // Temporary files are deleted before the document is marked closed; a failed
                // delete leaves _open true.
                foreach (string file in _tmpFiles)
                    System.IO.File.Delete(file);
                _open = false;
            }
            catch (Exception e)
            {
                this.handleException(e);
            }
        }

        protected internal virtual void handleException(Exception e)
        {
            // Each delete is tried on its own so one locked file does not keep the rest on disk.
            for (int i = 0; i < _tmpFiles.Count; i++)
            {
                try
                { 
                    System.IO.File.Delete(_tmpFiles[i]);
                }
                catch { }
            }
            _tmpFiles.Clear();
            // The message and stack are stored before any rethrow, so LastError is filled whether
            // or not exceptions are thrown.
            _err = e.Message + "\n\n" + e.StackTrace;

            // When ThrowExceptions is false, callers see only the false return value and
            // LastError.
            if (this._throwExs)
            {
                // COM errors are wrapped in MFilesException so vault callers receive their usual
                // exception type.
                if (e is System.Runtime.InteropServices.COMException)
                    throw new MFilesException("MFDocUtils Document Exception", e as System.Runtime.InteropServices.COMException);
                else
                    throw e;
            }
        }

        protected internal virtual bool save()
        {
            // The result of SaveToFile is returned, so save reports failure when saving failed
            // with exceptions turned off.
            return SaveToFile(LocalPath);
        }

        /// <summary>
        /// Applies the stamps and the digital signature to a PDF stream and writes the result to the output stream.
        /// </summary>
        /// <returns>Returns true if the operation succeeded and false on fail.</returns>
        [ComVisible(false)]
        protected internal bool postProcessPDF(Stream pdfInStream, Stream pdfOutStream)
        {
            // Stamps are applied to the input stream in place, before signing, so the signature
            // covers them.
            if (this.m_stamps.HasStamps) this.m_stamps.ApplyToPdf(pdfInStream);

            // Create an actual new PDF to replace pdfInStream if we have digital signature set
            if (!string.IsNullOrEmpty(this.DigitalSignature.Certificate))
            {
                // Certificate holds a file path to a PKCS#12 file, opened read-only with its
                // password.
                using (FileStream pkcs12Stream = new FileStream(this._digSig.Certificate, FileMode.Open, FileAccess.Read))
                {
                    PKCS7 pkcs = new PKCS7(pkcs12Stream, this._digSig.Password);
                    pkcs.Reason = this._digSig.Reason;
                    pkcs.Location = this._digSig.Location;
                    pkcs.Date = DateTime.Now;

                    PdfFileSignature pdfSign = new PdfFileSignature();
                    pdfSign.BindPdf(pdfInStream);
                    // The signature is placed on page 1 and is not visible, given the empty
                    // rectangle.
                    pdfSign.Sign(1, false, System.Drawing.Rectangle.Empty, pkcs);
                    pdfSign.Save(pdfOutStream);
                }
            }
            else
            {
                // The input is rewound so the copy starts at the beginning regardless of where the
                // writer left it.
                pdfInStream.Seek(0, SeekOrigin.Begin);
                pdfInStream.CopyTo(pdfOutStream);
            }

            return true;
        }
        #endregion
    }
}
