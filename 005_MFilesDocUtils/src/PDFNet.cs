/*
 * Loads the PDFNet assembly at run time from a subfolder chosen by process bitness, starts the
 * library with a license key read from an embedded resource, and merges PDF streams into one file.
 * The constructor must run before any pdftron type is touched so that its resolver can supply the
 * assembly. Initialize must then run before Concatenate. Concatenate appends the pages of every
 * source in array order and copies document info from one chosen source.
 */
using System;
using System.IO;
using System.Collections.Generic;
using pdftron.Filters;
using pdftron.Common;
using pdftron;
using pdftron.PDF;
using pdftron.SDF;
using System.Reflection;

namespace MFiles.DocUtils
{
    class PDFNet 
    {
        #region constructor

        public PDFNet()
        {
            // Registering here, in the constructor, means the handler is already in place when the
            // first pdftron type forces the assembly load.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Resolver);
        }

        #endregion

        #region private methods

        private static Assembly Resolver(object sender, ResolveEventArgs args)
        {
            // Only names starting with "PDFNet" are handled; returning null leaves every other
            // assembly to normal resolution.
            if (args.Name.StartsWith("PDFNet"))
            {
                string assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // For example, a 64-bit process loads <this assembly's
                // folder>\PDFNet\x64\PDFNet.dll.
                string assemblyPath = Path.Combine(assemblyDirectory, "PDFNet", Environment.Is64BitProcess ? "x64" : "x86" ,"PDFNet.dll");

                // The handler unsubscribes itself, so it loads the assembly once and later lookups
                // do not reach it.
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolver);

                return Assembly.LoadFile(assemblyPath);
            }
            return null;
        }
        #endregion

        #region public methods

        public void Initialize()
        {
            try
            {
                // license key is opened from local file
                // and is contained in DocUtils project
                Assembly assembly = Assembly.GetExecutingAssembly();
                string name = "PdfTronKey.lic";
                string licenseKey = "";

                // The resource name is the namespace plus the file name, giving
                // "MFiles.DocUtils.PdfTronKey.lic"; if it is missing, the null stream makes the
                // StreamReader throw, and the catch below wraps that error.
                using (Stream stream = assembly.GetManifestResourceStream(String.Format("{0}.{1}", this.GetType().Namespace, name)))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        licenseKey = reader.ReadToEnd();
                    }
                }

                pdftron.PDFNet.Initialize(licenseKey);
            }
            catch (Exception ex)
            {
                throw new Exception("Error while initializing PDFTron component with license.", ex);
            }
        }

        /// <summary>
        /// mainPdf is a zero-based index into sourceStreams; if it matches no source, the output
        /// keeps empty document info.
        /// </summary>
        public void Concatenate(FileStream outputStream, Stream[] sourceStreams, int mainPdf)
        {
            using (PDFDoc resultant = new PDFDoc())
            {
                int pdfIndex = 0;
                // Loaded sources are collected so the finally block can dispose them after Save,
                // even when a later source fails to load.
                List<PDFDoc> docList = new List<PDFDoc>();
                try
                {
                    foreach (Stream stream in sourceStreams)
                    {
                        PDFDoc source = new PDFDoc(stream);
                        docList.Add(source);
                        // Inserting at page count + 1 appends, so after a 3-page source the next
                        // source starts at page 4, and its bookmarks come with it.
                        resultant.InsertPages(resultant.GetPageCount() + 1, source, 1, source.GetPageCount(), PDFDoc.InsertFlag.e_insert_bookmark);

                        // copy metadata
                        if (pdfIndex == mainPdf)
                        {
                            // Update our Info
                            PDFDocInfo docInfo = source.GetDocInfo();
                            // Only these eight info fields are copied from the main source.
                            resultant.GetDocInfo().SetAuthor(docInfo.GetAuthor());
                            resultant.GetDocInfo().SetCreationDate(docInfo.GetCreationDate());
                            resultant.GetDocInfo().SetCreator(docInfo.GetCreator());
                            resultant.GetDocInfo().SetKeywords(docInfo.GetKeywords());
                            resultant.GetDocInfo().SetTitle(docInfo.GetTitle());
                            resultant.GetDocInfo().SetSubject(docInfo.GetSubject());
                            resultant.GetDocInfo().SetProducer(docInfo.GetProducer());
                            resultant.GetDocInfo().SetModDate(docInfo.GetModDate());
                        }

                        pdfIndex++;
                    }

                    // write the result to the output file
                    SDFDoc.SaveOptions options = 0;
                    // An options value of 0 means the file is saved with no extra save flags.
                    resultant.Save(outputStream, options);
                }
                finally
                {
                    // after finished, dispose the objects
                    foreach (PDFDoc p in docList)
                    {
                        // Only the PDFDoc wrappers are disposed here; the caller keeps and
                        // disposes the source streams and the output stream.
                        p.Dispose();
                    }
                    docList.Clear();
                }
            }
        }


        #endregion
    }
}
