using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using MFilesAPI;
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Facades;

namespace MFiles.DocUtils
{
    [Guid("14AFF979-59A4-47D2-9C0B-1F21CB3DB3DD")]
    [ComVisible(true)]
    public class Pdf
    {
        private bool UsePdfTron { get; set; }

        /// <summary>
        /// Returns the product version of this library.
        /// </summary>
        public string Version
        {
            get
            {
                var dll = System.Reflection.Assembly.GetExecutingAssembly();
                var fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(dll.Location);
                return fileInfo.ProductVersion;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf"/> class.
        /// </summary>
        public Pdf()
        {

        }
        
        /// <summary>
        /// Gets the PDF Document for editing.
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="objVer">The object ver.</param>
        /// <returns></returns>
        public PdfDocument GetDocForEditing(object vault, object objVer)
        {
            return GetDocForEditing(((Vault)vault), ((ObjVer)objVer));
        }

        /// <summary>
        /// Gets the docs for editing (documents with multiple attachments).
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="objVer">The object ver.</param>
        /// <returns>List of PdfDocuments</returns>
        public List<PdfDocument> GetDocsForEditing(object vault, object objVer)
        {
            return GetDocsForEditing(((Vault)vault), ((ObjVer)objVer));
        }

        /// <summary>
        /// Gets the doc for editing.
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="objVer">The object ver.</param>
        /// <returns>PdfDocument</returns>
        [ComVisible(false)]
        public PdfDocument GetDocForEditing(Vault vault, ObjVer objVer)
        {
            var files = vault.ObjectFileOperations.GetFiles(objVer);

            // Exactly one file is required. A multi-file object has to go through
            // GetDocsForEditing, which wraps every file.
            if (files.Count != 1)
            {
                throw new System.ArgumentException("File Count Mismatch. The ObjVer in GetDocForEditing must have one, and only one ObjectFile.");
            }

            PdfDocument doc = new PdfDocument();

            // M-Files collections are indexed from 1, so this is the only file once the count
            // check above has passed.
            doc.Initialize(vault, objVer, files[1]);
            return doc;
        }

        /// <summary>
        /// Gets the docs for editing (documents with multiple attachments).
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="objVer">The object ver.</param>
        /// <returns>List of PdfDocuments</returns>
        [ComVisible(false)]
        public List<PdfDocument> GetDocsForEditing(Vault vault, ObjVer objVer)
        {
            List<PdfDocument> docs = new List<PdfDocument>();
            var files = vault.ObjectFileOperations.GetFiles(objVer);
            
            // One PdfDocument is made per file, in the order the vault returns them. An object
            // with no files gives an empty list.
            foreach (ObjectFile file in files)
            {
                PdfDocument doc = new PdfDocument();
                doc.Initialize(vault, objVer, file);
                docs.Add(doc);
            }
            return docs;
        }

        /// <summary>
        /// This selects the engine used by later ConcatenatePdfs calls. It stays in effect until it
        /// is set again, and its default is false, which means Aspose.
        /// </summary>
        public void SetConcatenationMode(bool usePdfTron)
        {
            UsePdfTron = usePdfTron;
        }

        /// <summary>
        /// NOT supported in VBA scripts. Use other ConcatenatePdfs method with a COM visible datatype.
        /// Concatenates PDFs.
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="pdfs">The pdfs. Can be either PDFPaths or PDFVersions.</param>
        /// <param name="outputPath">Where to put the output.</param>
        /// <param name="mainPdf">Index of the PDF whose metadata is copied to the output.</param>
        /// <returns></returns>
        [ComVisible(false)]
        public string ConcatenatePdfs(Vault vault, PDFDocumentsOrPaths pdfs, string outputPath, int mainPdf)
        {
            // An empty path means a new temp file. GetTempFileName creates a zero-byte .tmp file,
            // and changing its extension gives a different path, which is then created at save
            // time.
            if (outputPath == "")
            {
                outputPath = Path.GetTempFileName();
                File.Delete(outputPath);
                outputPath = Path.ChangeExtension(outputPath, "pdf");
            }

            // A path such as "C:\out\merged" becomes "C:\out\merged.pdf". Callers rely on the
            // returned path always having an extension.
            if (!Path.HasExtension(outputPath))
            {
                outputPath = Path.ChangeExtension(outputPath, "pdf");
            }

            // this array is used to remove encryption on
            // any signed PDFs in input list.
            // Additionally, we use this array to dispose
            // resources.
            var inputArray = new Stream[pdfs.Count];

            try
            {
                // in first loop, cache (if needed) PDF files to
                // local temp folder, then create the output stream.
                for (int i = 0; i < pdfs.Count; i++)
                {
                    // check signed Pdfs status
                    var currentItem = pdfs[i];
                    Stream input;
                    // Only an exact string is treated as a path. Every other item is cast to
                    // FileVer, and anything else fails here with an InvalidCastException.
                    if (currentItem.GetType() == typeof(string))
                    {
                        input = new FileStream((string)currentItem, FileMode.Open);
                    }
                    else
                    {
                        input = new MFBufferedDownloadStream(vault, (FileVer)currentItem);
                    }
                    inputArray[i] = input;

                    // input might be encrypted if it has a digital signature
                    // which breaks the concatenation. remove encryption for these
                    var removedEncryption = false;
                    // Signed inputs are rebuilt without their signatures before merging, because
                    // the signatures break concatenation.
                    var signedPdfFacade = new PdfFileSignature();
                    try
                    {
                        signedPdfFacade.BindPdf(input);
                        if (signedPdfFacade.ContainsSignature())
                        {
                            var names = signedPdfFacade.GetSignNames();
                            foreach (var name in names)
                            {
                                // Blank signature names are skipped. The output is only rewritten when
                                // at least one named signature was removed.
                                if (!string.IsNullOrWhiteSpace(name))
                                {
                                    signedPdfFacade.RemoveSignature(name);
                                    removedEncryption = true;
                                }
                            }
                        }

                        if (removedEncryption)
                        {
                            var ms = new MemoryStream();
                            // The stripped copy goes into the slot, and the original stream is no
                            // longer needed. The MemoryStream is left at its end after Save, so the
                            // readers below must not depend on its position.
                            signedPdfFacade.Save(inputArray[i] = ms);
                            input.Dispose();
                        }
                        else
                        {
                            inputArray[i] = input;
                        }
                    }
                    finally
                    {
                        // The facade is released per input, but the stream in the slot stays open for
                        // the merge.
                        signedPdfFacade.Dispose();
                    }
                }

                // concatenate files
                if (UsePdfTron)
                {
                    // Initialize the Pdf-Tron
                    PDFNet pdfNet = new PDFNet();
                    // The license must be loaded before any PDFTron document is created.
                    pdfNet.Initialize();

                    // concatenate
                    try
                    {
                        using (FileStream output = new FileStream(outputPath, FileMode.Create))
                        {
                            pdfNet.Concatenate(output, inputArray, mainPdf);
                        }
                    }
                    catch (Exception ex)
                    {
                        // string.Join on the collection lists the items through ToString, so
                        // FileVer entries may not show as readable names.
                        throw new Exception(string.Concat("Concatenation failed for following PDF files: ", string.Join(", ", pdfs)), ex);
                    }
                }
                else
                {
                    using (Stream output = new FileStream(outputPath, FileMode.Create))
                    {
                        // Aspose path: pages from each input are appended in list order to one
                        // empty document.
                        using (Document mainDocument = new Document())
                        {
                            DocumentInfo mainInfo = new DocumentInfo(mainDocument);
                            int documentIndex = 0;
                            List<Document> docs = new List<Document>();
                            foreach (Stream stream in inputArray)
                            {
                                Document document = new Document(stream);
                                docs.Add(document);
                                mainDocument.Pages.Add(document.Pages);
                                // An ArgumentException while copying outlines is ignored, so that
                                // input's pages are still merged without its bookmarks.
                                try
                                {
                                    // add master PDF bookmarks to the new saved PDF
                                    foreach (OutlineItemCollection item in document.Outlines)
                                    {
                                        mainDocument.Outlines.Add(item);
                                    }
                                }
                                catch (ArgumentException)
                                {
                                    // process nothing in exception
                                }

                                // copy metadata
                                if (documentIndex == mainPdf)
                                {
                                    // Update our version
                                    if (mainDocument.Version != document.Version)
                                    {
                                        // The output takes the PDF version of the main input
                                        // before its info is copied.
                                        PdfDocumentLocal.Convert(mainDocument, document.Version);
                                    }
                                    // Update our Info
                                    DocumentInfo docInfo = new DocumentInfo(document);

                                    // We have to clear the document because SetValue() will not replace a
                                    // key's value. It just ignores the Key Value pair if it exists already.
                                    mainInfo.Clear();
                                    foreach (string key in docInfo.Keys)
                                    {
                                        mainInfo.Add(key, docInfo[key]);
                                    }
                                }

                                documentIndex++;
                            }

                            // The sources are disposed only after the save, since the appended
                            // pages are still drawn from them until then.
                            mainDocument.Save(output);
                            foreach (Document d in docs)
                            {
                                d.Dispose();
                            }
                            docs.Clear();
                        }

                        output.Flush();
                        output.Close();
                    }
                }
            }
            finally
            {
                // This runs whether the merge succeeds or fails, so downloaded buffers and file
                // handles are always released.
                foreach (var fs in inputArray)
                {
                    if (fs != null)
                    {
                        fs.Dispose();
                    }
                }
            }

            // This returns the final path, including any temp name or added extension.
            return outputPath;
        }

        /// <summary>
        /// Concatenates PDFs.
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="pdfs">The pdfs. Can be either PDFPaths or PDFVersions.</param>
        /// <param name="outputPath">The output path.</param>
        /// <returns>The output path</returns>
        [ComVisible(true)]
        public string ConcatenatePdfs(object vault, object pdfs, string outputPath, int mainPdf)
        {
            // This is the COM entry point. pdfs must be a PDFDocumentsOrPaths, for example one
            // from GetEmptyPDFList.
            return ConcatenatePdfs((Vault)vault, (PDFDocumentsOrPaths)pdfs, outputPath, mainPdf);
        }

        /// <summary>
        /// Concatenates all PDFs in multi-file document.
        /// NOT supported in VBA scripts. Use other ConcatenateMultiFilePdfs method with a COM visible datatype.
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="objVer">The ObjVer.</param>
        /// <param name="addToMultiFile">Set true if concatenated PDF should be added to multi-file document, false else.</param>
        /// <param name="fileName">Filename in multi-file document if single file option is set true, else the directory path.</param>
        /// <returns>FileVer</returns>
        [ComVisible(false)]
        public FileVer ConcatenateMultiFilePdfs(Vault vault, ObjVer objVer, bool addToMultiFile, string fileName)
        {
            PDFDocumentsOrPaths pdfs = new PDFDocumentsOrPaths();
            // Get the appropriate version to access the files from.
            var dataVersion = objVer;
            // While the object is checked out, the files are read from the latest version instead
            // of the given one.
            if (vault.ObjectOperations.GetObjectInfo(objVer, false, false).ObjectCheckedOut)
                dataVersion = vault.ObjectOperations.GetLatestObjVer(objVer.ObjID, false, false);
            var multifile = vault.ObjectFileOperations.GetFiles(dataVersion).Cast<ObjectFile>().ToList();
            // Files are merged in title order, using culture-sensitive string comparison.
            multifile.Sort((x, y) => {return x.Title.CompareTo(y.Title);});
            foreach(ObjectFile file in multifile)
            {
                // Extensions here carry no leading dot. The comparison ignores case, and all files
                // other than PDFs are skipped.
                if(file.Extension.ToLower() == "pdf")
                    pdfs.Add(file.FileVer);
            }

            // When the result is added back to the object, fileName is only a name and is placed
            // in the temp folder. Otherwise it is used as given.
            if (addToMultiFile)
                fileName = Path.Combine(Path.GetTempPath(), fileName);
            
            // The first PDF in title order supplies the metadata.
            fileName = ConcatenatePdfs((object)vault, (object)pdfs, fileName, 0);
            if (addToMultiFile)
            {
                // The file is added to the latest version, including a checked-out one, so the
                // object must be checked out for AddFile to succeed.
                var latestVersion = vault.ObjectOperations.GetLatestObjVer(objVer.ObjID, true, false);
                var title = Path.GetFileNameWithoutExtension(fileName);
                // The leading dot is stripped because AddFile takes a bare extension.
                // ConcatenatePdfs always returns a path with an extension.
                var extension = Path.GetExtension(fileName).Substring(1);
                return vault.ObjectFileOperations.AddFile(latestVersion, title, extension, fileName);
            }
            // null means nothing was added to the vault. The merged file is only on disk at the
            // path that was given.
            return null;
        }

        /// <summary>
        /// Concatenates all PDFs in multi-file document. If concatenated PDF should be added as new file to multi-file object set addToMultiFile = true else false.
        /// fileName - if addToMultiFile= true filename of new filename else the full pathname off file of concatenated PDf.
        /// </summary>
        /// <param name="vault">The vault.</param>
        /// <param name="objVer">The ObjVer.</param>
        /// <param name="addToMultiFile">Set true if concatenated PDF should be added to multi-file document, false else.</param>
        /// <param name="fileName">Filename in multi-file document if single file option is set true, else the directory path.</param>
        /// <returns>FileVer</returns>
        [ComVisible(true)]
        public FileVer ConcatenateMultiFilePdfs(object vault, object objVer, bool addToMultiFile, string fileName)
        {
            return ConcatenateMultiFilePdfs((Vault) vault, (ObjVer) objVer, addToMultiFile, fileName);
        }

        /// <summary>
        /// Gets an empty pdf list.
        /// </summary>
        [ComVisible(true)]
        public PDFDocumentsOrPaths GetEmptyPDFList()
        {
            return new PDFDocumentsOrPaths();
        }

        /// <summary>
        /// Generates PDF from XML
        /// </summary>
        /// <param name="xmlPath">Path to XML file to use as PDF generation data.</param>
        /// <param name="xslPath">(optional) Path to XSL file to use for layout of PDF.</param>
        /// <param name="outputPath">Path to output file.</param>
        /// <returns>An empty string.</returns>
        [ComVisible(true)]
        public string GeneratePDFFromXML(string xmlPath, string xslPath, string outputPath)
        {
            if(xmlPath == null)
            {
                throw new ArgumentNullException("xmlPath");
            }

            // An empty XSL path is treated as no stylesheet, so the XML is bound directly.
            if(xslPath == "")
            {
                xslPath = null;
            }

            if(outputPath == null)
            {
                throw new ArgumentNullException("outputPath");
            }

            using (Document document = new Document())
            {
                document.BindXml(xmlPath, xslPath);
                document.Save(outputPath);
            }

            // The PDF is written to outputPath. Errors surface as exceptions, not as a return
            // value.
            return "";
        }
    }
}
