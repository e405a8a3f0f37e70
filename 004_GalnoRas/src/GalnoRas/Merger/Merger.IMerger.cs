/*
 * Implements the public IMerger operations of Merger on top of the single current document stream
 * held in Merger.cs. The Join overloads only validate their arguments and pass them to
 * JoinDocument or JoinFile, which queue the inputs. Apart from the page-builder pair, the other
 * operations call JoinPending first, the save methods doing so through SaveDocument, so queued
 * inputs are merged into the current stream before it is read. Each transforming operation builds
 * a job through JobFactory, runs one processor over GetDocumentStream(), stores the result with
 * SetDocument so the next chained call sees it, and meters the result's bytes. Split and
 * GeneratePreview instead write many outputs, to caller streams or to files through SaveStream,
 * and do not replace the current document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalnoRas.Merger.Domain;
using GalnoRas.Merger.Domain.Options;
using GalnoRas.Merger.Domain.Common;
using GalnoRas.Merger.Domain.Builders;
using GalnoRas.Merger.Exceptions;
using GalnoRas.Merger.Domain.Result;

namespace GalnoRas.Merger
{
    /// <summary>
    /// Represents instance of a document.
    /// </summary>
    public partial class Merger : IMerger
    {
        #region Public Methods

        /// <summary>
        /// Imports document into current instance.
        /// </summary>
        /// <param name="importDocumentOptions">The import document options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger ImportDocument(IImportDocumentOptions importDocumentOptions)
        {
            // loadOriginalDocument is a static readonly true in Merger.cs, so this branch always
            // runs. Images or documents queued by earlier Join calls are merged into the current
            // stream and their queue is cleared before the import reads it. The merge happens
            // before the argument check below.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            // A null argument is rejected only after the pending merge has already replaced the
            // current document.
            if (importDocumentOptions == null)
            {
                throw new ArgumentNullException("importDocumentOptions");
            }

            this.GetLogger().Trace("ImportDocument: started.");
            try
            {
                // The job combines the caller's import options with the current load options, so
                // the import is read against the loaded file type.
                PageObjectData pageImportSettings = JobFactory.CreateImportDocumentJob(importDocumentOptions, this.GetLoadOptions());
                // The processor receives the current stream itself, not the copy that Split and
                // GetDocumentInfo pass, and its result replaces that stream on the next line.
                StreamContext importedPageDocument = new ImageLoader3().LoadImage(this.GetDocumentStream(), pageImportSettings);
                // SetDocument (Merger.cs) swaps in the result stream, stores its offset under
                // ValueKey.DocumentText and rewinds it, so the next chained operation reads from
                // the start.
                this.SetDocument(importedPageDocument);
                // Usage is metered by the length of the resulting document, not of the input.
                Metered.ReportBytesUsage(importedPageDocument.GetStream().Length);
            }
            catch (Exception exc)
            {
                // Every failure, including argument errors raised inside the processors, goes
                // through GalnoRasMergerException.GetException; the returned exception is logged
                // with its message and thrown, and the trace in finally runs on both paths.
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("ImportDocument: completed.");
            }

            // Returning this lets calls chain, e.g. merger.Join(a).RotatePages(r).Save(path),
            // where the queued Join is merged when RotatePages starts.
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="document">The document stream to join.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(Stream document)
        {
            // Only null is rejected here; JoinDocument reads document.Length before queuing
            // anything, so a stream without a length fails there with nothing queued.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // With null options JoinDocument picks defaults from the loaded type: JoinOptions for
            // text, audio and archives, PageJoinOptions for TIF/TIFF and for non-image types;
            // other image types throw because they need IImageJoinOptions.
            this.JoinDocument(document, null);
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="document">The document stream to join.</param>
        /// <param name="joinOptions">The join options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(Stream document, IJoinOptions joinOptions)
        {
            // Joining from a plain stream gives no file name, so JoinDocument takes the joined
            // file's type from joinOptions.Type.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // Explicit options are refused by JoinDocument when the loaded document is text, which
            // accepts only the default JoinOptions.
            if (joinOptions == null)
            {
                throw new ArgumentNullException("joinOptions");
            }

            // The runtime interface of joinOptions, not this overload, decides in JoinDocument
            // whether the input goes to the image queue or the document queue.
            this.JoinDocument(document, joinOptions);
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="document">The document stream to join.</param>
        /// <param name="joinOptions">The page join options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(Stream document, IPageJoinOptions joinOptions)
        {
            // Page options are accepted for paged types, archives and TIF/TIFF images;
            // JoinDocument throws for loaded text, audio and non-TIFF images.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (joinOptions == null)
            {
                throw new ArgumentNullException("joinOptions");
            }

            // The options may be replaced during format conversion in JoinDocument, since they are
            // passed by ref to StreamFormatConverter.ConvertWithJoinOptions.
            this.JoinDocument(document, joinOptions);
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="document">The document stream to join.</param>
        /// <param name="joinOptions">The image join options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(Stream document, IImageJoinOptions joinOptions)
        {
            // Image options are accepted only when the loaded document is an image type; for every
            // other loaded type JoinDocument throws.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (joinOptions == null)
            {
                throw new ArgumentNullException("joinOptions");
            }

            // Image options send the input to the images queue. JoinPending later joins that queue
            // in groups of consecutive entries and combines the passwords into one string.
            this.JoinDocument(document, joinOptions);
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="filePath">The file path to join.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(string filePath)
        {
            // IsNullOrEmpty makes an empty path throw ArgumentNullException as well.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            // JoinFile opens the path with File.OpenRead and keeps it open only for the
            // JoinDocument call. Because it passes a FileStream, the joined type comes from the
            // path's extension before any options are consulted.
            this.JoinFile(filePath, null);
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="filePath">The file path to join.</param>
        /// <param name="joinOptions">The join options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(string filePath, IJoinOptions joinOptions)
        {
            // Empty paths are rejected the same way as in the other path overloads.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (joinOptions == null)
            {
                throw new ArgumentNullException("joinOptions");
            }

            // The file's extension takes precedence over joinOptions.Type when JoinDocument
            // determines the joined type.
            this.JoinFile(filePath, joinOptions);
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="filePath">The file path to join.</param>
        /// <param name="joinOptions">The page join options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(string filePath, IPageJoinOptions joinOptions)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (joinOptions == null)
            {
                throw new ArgumentNullException("joinOptions");
            }

            // The file is opened and disposed inside JoinFile, so the caller passes only a path
            // and never holds the stream.
            this.JoinFile(filePath, joinOptions);
            return this;
        }

        /// <summary>
        /// Joins document into current instance.
        /// </summary>
        /// <param name="filePath">The file path to join.</param>
        /// <param name="joinOptions">The image join options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Join(string filePath, IImageJoinOptions joinOptions)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (joinOptions == null)
            {
                throw new ArgumentNullException("joinOptions");
            }

            // The same file handling as the other path overloads; only the options' runtime type
            // changes which queue the file joins.
            this.JoinFile(filePath, joinOptions);
            return this;
        }

        /// <summary>
        /// Creates the page builder.
        /// If pageBuilderOptions is not null, creates the page builder with specified page builder options.
        /// </summary>
        /// <param name="pageBuilderOptions">The page builder options.</param>
        /// <returns>Returns the page builder.</returns>
        public PageBuilder CreatePageBuilder(PageBuilderOptions pageBuilderOptions = null)
        {
            // Explicit options matter because Options.LoadDocumentInfo decides below whether each
            // document's pages are loaded up front.
            PageBuilder builder;
            if (pageBuilderOptions != null)
            {
                builder = new PageBuilder(pageBuilderOptions);
            }
            else
            {
                builder = new PageBuilder();
            }

            // documents is the pending join queue, not the merged result, and this method does not
            // call JoinPending. It therefore sees only inputs queued since the last merge; index 0
            // is the current document, which JoinDocument adds when the queue starts empty. With
            // no pending joins the builder gets no documents.
            if (this.documents != null)
            {
                for (int i = 0; i < this.documents.Count; i++)
                {
                    // The queued item's format is mapped back to a FileType for the builder.
                    FileType docType = FileTypeMapping.ToFileTypeFromTarget(this.documents[i].GetFormat());
                    if (builder.Options.LoadDocumentInfo)
                    {
                        // Page info is loaded from the stream returned by CopyStream, while the
                        // queued stream itself is what gets registered below.
                        Stream fileStream = StreamHelper2.CopyStream(this.documents[i].GetStream());
                        IPageInfo[] pagesInfo = MergeFactory.CreatePageInfos(new DocumentLoader10().LoadDocument(fileStream, new IntListSource(this.documents[i].GetFormat(), this.documents[i].GetPassword())).Entries().ToArray());

                        // The index i ties each registered document to its queue position. The
                        // size is the queued stream's full Length.
                        builder.RegisterDocument(new DocumentInfo(i,  // as index
                                                      this.documents[i].GetStream(), // as stream
                                                      docType, // as filetype
                                                      this.documents[i].GetPassword(), // as password
                                                      pagesInfo, // as document pages info
                                                      this.documents[i].GetStream().Length)); // as file size, actual byte size of stream
                    }
                    else
                    {
                        // Without LoadDocumentInfo the document is added by index, stream, type
                        // and password only, and no pages are loaded.
                        builder.AddDocument(i, this.documents[i].GetStream(), docType, this.documents[i].GetPassword());
                    }
                }
            }

            return builder;
        }

        /// <summary>
        /// Apply the page builder to Final output.
        /// </summary>
        /// <param name="pageBuilder">The page builder.</param>
        public void ApplyPageBuilder(PageBuilder pageBuilder)
        {
            // validation
            if (pageBuilder == null)
            {
                // A null builder is rejected before the queue is touched.
                throw new ArgumentNullException("pageBuilder");
            }

            // Rebuilds the pending join queue in the builder's page order, with each page as its
            // own SourceItem holding that single page number. For example, pages [document 1 page
            // 2, document 0 page 1] give two items in that order.
            if (this.documents != null)
            {
                // container for document objects
                List<SourceItem> sourceItems = new List<SourceItem>();

                // iterate through pages
                foreach (PageInfo pageInfo in pageBuilder.Pages)
                {
                    // grab page original file type
                    DocumentFormat documentFormat = FileTypeMapping.ToTargetFormat(pageInfo.Document.Type);

                    // construct the document object
                    SourceItem item = new SourceItem(pageInfo.Document.GetContent(), documentFormat, pageInfo.Document.GetSourcePath(), new List<int>() { pageInfo.Number });

                    // add document to stack
                    sourceItems.Add(item);
                }

                // apply preferred result if any
                if (sourceItems.Count > 0)
                {
                    // The queue is replaced only when the builder yielded at least one page, so an
                    // empty builder leaves the existing queue as it was. The new queue is merged
                    // by JoinPending at the next operation that calls it.
                    this.documents.Clear();
                    // The new items keep each page's own content, format and source path, so pages
                    // from different inputs can be interleaved.
                    this.documents.AddRange(sourceItems);
                }
            }
        }

        /// <summary>
        /// Splits documents with the specified split options.
        /// </summary>
        /// <param name="splitOptions">The split options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Split(ISplitOptions splitOptions)
        {
            // Pending joins are merged so the split runs on the combined document.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (splitOptions == null)
            {
                throw new ArgumentNullException("splitOptions");
            }

            this.GetLogger().Trace("Split: started.");
            try
            {
                // splitSize totals the output bytes for the single metering call after the loop.
                long splitSize = 0;

                // The options are validated against the loaded file type before any job is built.
                splitOptions.Validate(this.GetLoadOptions().Type);
                PageSplitSettings settings = JobFactory.CreateSplitJob(splitOptions, this.GetLoadOptions());

                // The splitter works on the stream returned by CopyStream, and Split never calls
                // SetDocument, so the current document stays as it was.
                Stream stream = StreamHelper2.CopyStream(this.GetDocumentStream());
                EntryCollectionHolder documentSplitter = new DocumentSplitter().SplitDocument(stream, settings);

                // GetEntries() is read on each pass; each entry becomes one output.
                for (int i = 0; i < documentSplitter.GetEntries().Count; i++)
                {
                    StreamContext document = documentSplitter.GetEntries()[i];

                    // The output index defaults to the loop position but is replaced by the
                    // entry's GetLength() when that is positive. For example, entries with
                    // GetLength 0 and 0 get indexes 0 and 1, while an entry with GetLength 5 gets
                    // index 5.
                    int page = i;
                    if (document.GetLength() > 0)
                    {
                        page = document.GetLength();
                    }

                    // With a CreateStream callback the caller supplies each output stream.
                    // ReleaseStream, when set, is called from finally, so the caller gets the
                    // stream back even when the copy throws.
                    if (splitOptions.CreateStream != null)
                    {
                        Stream stmPage = splitOptions.CreateStream(page);
                        try
                        {
                            StreamHelper2.CopyStream(document.GetStream(), stmPage);
                            splitSize += stmPage.Length;
                        }
                        finally
                        {
                            if (splitOptions.ReleaseStream != null)
                                splitOptions.ReleaseStream(page, stmPage);
                        }
                    }
                    else
                    {
                        // Without CreateStream, each entry is written to the path that
                        // GetPathByIndex builds from the index and the loaded type's extension.
                        this.SaveStream(splitOptions.GetPathByIndex(page, this.GetLoadOptions().Type.Extension), document.GetStream());
                    }

                    splitSize += document.GetStream().Length;
                }

                // Metering happens once, after every entry has been written; if any write throws,
                // nothing is reported.
                Metered.ReportBytesUsage(splitSize);
            }
            catch (Exception ex)
            {
                var e = GalnoRasMergerException.GetException(ex);
                this.GetLogger().Error(e.Message, e);
                throw e;
            }
            finally
            {
                this.GetLogger().Trace("Split: completed.");
            }

            return this;
        }

        /// <summary>
        /// Splits documents with the specified split options.
        /// </summary>
        /// <param name="splitOptions">The text split options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Split(ITextSplitOptions splitOptions)
        {
            // Pending joins are merged first, as in the page split.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (splitOptions == null)
            {
                throw new ArgumentNullException("splitOptions");
            }

            this.GetLogger().Trace("Split: started.");
            try
            {
                long splitSize = 0;

                // Text split options are validated against the loaded type before the job is
                // built.
                splitOptions.Validate(this.GetLoadOptions().Type);
                // Text splitting uses a text job and the splitter's SplitDocumentImage call on a
                // copied stream.
                TextOptions2 settings = JobFactory.CreateTextSplitJob(splitOptions, this.GetLoadOptions());

                Stream stream = StreamHelper2.CopyStream(this.GetDocumentStream());
                EntryCollectionHolder documentSplitter = new DocumentSplitter().SplitDocumentImage(stream, settings);

                for (int i = 0; i < documentSplitter.GetEntries().Count; i++)
                {
                    StreamContext document = documentSplitter.GetEntries()[i];

                    // Unlike the page split, the index passed to CreateStream, ReleaseStream and
                    // GetPathByIndex is always the plain loop position, starting at 0.
                    if (splitOptions.CreateStream != null)
                    {
                        Stream stmPage = splitOptions.CreateStream(i);
                        try
                        {
                            StreamHelper2.CopyStream(document.GetStream(), stmPage);
                            splitSize += stmPage.Length;
                        }
                        finally
                        {
                            if (splitOptions.ReleaseStream != null)
                                splitOptions.ReleaseStream(i, stmPage);
                        }
                    }
                    else
                    {
                        // File output uses GetPathByIndex with the loaded type's extension, so the
                        // parts keep the source format.
                        this.SaveStream(splitOptions.GetPathByIndex(i, this.GetLoadOptions().Type.Extension), document.GetStream());
                    }

                    splitSize += document.GetStream().Length;
                }

                // The total is reported once, after all parts have been written.
                Metered.ReportBytesUsage(splitSize);
            }
            catch (Exception ex)
            {
                var e = GalnoRasMergerException.GetException(ex);
                this.GetLogger().Error(e.Message, e);
                throw e;
            }
            finally
            {
                this.GetLogger().Trace("Split: completed.");
            }

            return this;
        }

        /// <summary>
        /// Extracts the pages from document.
        /// </summary>
        /// <param name="extractOptions">The extract options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger ExtractPages(IExtractOptions extractOptions)
        {
            // Merging first means the extraction sees pages from every pending join.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (extractOptions == null)
            {
                throw new ArgumentNullException("extractOptions");
            }

            this.GetLogger().Trace("ExtractPages: started.");
            try
            {
                // The page job maps the caller's page selection onto the loaded document type.
                ShardLayout pageExtractSettings = JobFactory.CreatePageJob(extractOptions, this.GetLoadOptions());
                StreamContext extractedPages = new DocumentSplitter2().Split(this.GetDocumentStream(), pageExtractSettings);
                // The extracted pages replace the current document, so later calls and Save work
                // on the extract only.
                this.SetDocument(extractedPages);
                Metered.ReportBytesUsage(extractedPages.GetStream().Length);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("ExtractPages: completed.");
            }

            return this;
        }

        /// <summary>
        /// Sets password for current document.
        /// </summary>
        /// <param name="addPasswordOptions">The add password options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger AddPassword(IAddPasswordOptions addPasswordOptions)
        {
            // The password is applied to the merged document, not only to the originally loaded
            // one.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (addPasswordOptions == null)
            {
                throw new ArgumentNullException("addPasswordOptions");
            }

            this.GetLogger().Trace("AddPassword: started.");
            try
            {
                NamedHub securitySettings = JobFactory.CreateAddPasswordJob(addPasswordOptions, this.GetLoadOptions());
                // The protector reads the current stream directly and returns a new protected
                // document.
                StreamContext protectedDocument = new DocumentProtector().AddPassword(this.GetDocumentStream(), securitySettings);
                // The protected result becomes the current document, so a later Save writes the
                // protected file.
                this.SetDocument(protectedDocument);
                Metered.ReportBytesUsage(protectedDocument.GetStream().Length);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("AddPassword: completed.");
            }

            return this;
        }

        /// <summary>
        /// Checks if the specified document have password.
        /// </summary>
        /// <returns>True or False.</returns>
        public bool IsPasswordSet()
        {
            // Merging first makes the check apply to the combined document after any pending
            // joins.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            this.GetLogger().Trace("IsPasswordSet: started.");
            try
            {
                // The loaded FileType is mapped to the processor's DocumentFormat for the
                // protection check.
                DocumentFormat encryptType = FileTypeMapping.ToTargetFormat(this.GetLoadOptions().Type);
                bool isProtected = new DocumentProtector().IsProtected(this.GetDocumentStream(), encryptType);
                // The result is returned from inside try; finally still logs completion.
                return isProtected;
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("IsPasswordSet: completed.");
            }
        }

        /// <summary>
        /// Remove password for current document.
        /// </summary>
        /// <returns>Returns the current instance.</returns>
        public IMerger RemovePassword()
        {
            // Pending joins are merged before the password is removed, so the result covers the
            // combined document.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            this.GetLogger().Trace("RemovePassword: started.");
            try
            {
                // The job is built from the load options alone, which carry the password given
                // when the Merger was constructed.
                DecryptRequest securitySettings = JobFactory.CreateLoadJob(this.GetLoadOptions());
                StreamContext removedPassDocument = new DocumentProtector().RemovePassword(this.GetDocumentStream(), securitySettings);
                // The unprotected result replaces the current document.
                this.SetDocument(removedPassDocument);
                // Usage is recorded as a byte quantity and then reported in a separate call,
                // instead of the single ReportBytesUsage used by the other operations.
                Metered.QuantityForBytes(removedPassDocument.GetStream().Length);
                Metered.ReportUsage();
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("RemovePassword: completed.");
            }

            return this;
        }

        /// <summary>
        /// Updates password for current document.
        /// </summary>
        /// <param name="updatePasswordOptions">The update password options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger UpdatePassword(IUpdatePasswordOptions updatePasswordOptions)
        {
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            // A null argument is rejected only after the pending merge.
            if (updatePasswordOptions == null)
            {
                throw new ArgumentNullException("updatePasswordOptions");
            }

            this.GetLogger().Trace("UpdatePassword: started.");
            try
            {
                // The update job combines the caller's options with the load options and is
                // processed by DocumentProtector.RemovePassword; the returned document replaces
                // the current one.
                LabeledHub securitySettings = JobFactory.CreateUpdatePasswordJob(updatePasswordOptions, this.GetLoadOptions());
                StreamContext removedPassDocument = new DocumentProtector().RemovePassword(this.GetDocumentStream(), securitySettings);
                this.SetDocument(removedPassDocument);
                // Metering follows the same two-step pattern as RemovePassword.
                Metered.QuantityForBytes(removedPassDocument.GetStream().Length);
                Metered.ReportUsage();
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("UpdatePassword: completed.");
            }

            return this;
        }

        /// <summary>
        /// Changes the documents page orientation.
        /// </summary>
        /// <param name="orientationOptions">The orientation options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger ChangeOrientation(IOrientationOptions orientationOptions)
        {
            // Pending joins are merged first, so the orientation change covers pages from every
            // joined input.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (orientationOptions == null)
            {
                throw new ArgumentNullException("orientationOptions");
            }

            this.GetLogger().Trace("ChangeOrientation: started.");
            try
            {
                // The orientation job pairs the caller's page and mode choices with the loaded
                // type.
                ConversionOptions2 orientationSettings = JobFactory.CreateOrientationJob(orientationOptions, this.GetLoadOptions());
                StreamContext orientationDoc = new StreamLoader3().Load(this.GetDocumentStream(), orientationSettings);
                // The reoriented document becomes current for the next chained call.
                this.SetDocument(orientationDoc);
                Metered.ReportBytesUsage(orientationDoc.GetStream().Length);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("ChangeOrientation: completed.");
            }

            return this;
        }

        /// <summary>
        /// Moves the page from one place to another.
        /// </summary>
        /// <param name="moveOptions">The move options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger MovePage(IMoveOptions moveOptions)
        {
            // Merging first means page positions in moveOptions refer to the combined document.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (moveOptions == null)
            {
                throw new ArgumentNullException("moveOptions");
            }

            this.GetLogger().Trace("MovePage: started.");
            try
            {
                // The move job is built from the caller's options and the load options.
                SizedNode moveSettings = JobFactory.CreateMoveJob(moveOptions, this.GetLoadOptions());
                StreamContext orientationDoc = new CompressedStreamOpener().OpenDecompressed(this.GetDocumentStream(), moveSettings);
                // The reordered document replaces the current one and is rewound by SetDocument.
                this.SetDocument(orientationDoc);
                Metered.ReportBytesUsage(orientationDoc.GetStream().Length);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("MovePage: completed.");
            }

            return this;
        }

        /// <summary>
        /// Removes pages from the document.
        /// </summary>
        /// <param name="removeOptions">The remove options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger RemovePages(IRemoveOptions removeOptions)
        {
            // Merging first means the page numbers to remove refer to the combined document.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (removeOptions == null)
            {
                throw new ArgumentNullException("removeOptions");
            }

            this.GetLogger().Trace("RemovePages: started.");
            try
            {
                MergeInput removeSettings = JobFactory.CreateRemoveJob(removeOptions, this.GetLoadOptions());
                // The processor returns the document without the removed pages, and that result
                // becomes current.
                StreamContext removedPageDocument = new DocumentSplitter4().Split(this.GetDocumentStream(), removeSettings);
                this.SetDocument(removedPageDocument);
                Metered.ReportBytesUsage(removedPageDocument.GetStream().Length);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("RemovePages: completed.");
            }

            return this;
        }

        /// <summary>
        /// Swaps the pages in the document.
        /// </summary>
        /// <param name="swapOptions">The swap options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger SwapPages(ISwapOptions swapOptions)
        {
            // Merging first means the swapped page numbers refer to the combined document.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (swapOptions == null)
            {
                throw new ArgumentNullException("swapOptions");
            }

            this.GetLogger().Trace("SwapPages: started.");
            try
            {
                // The swap job pairs the caller's two page positions with the loaded type.
                PageSize2 swapSettings = JobFactory.CreateSwapJob(swapOptions, this.GetLoadOptions());
                StreamContext swapedPagesDocument = new StreamLoader2().Load(this.GetDocumentStream(), swapSettings);
                // The swapped result becomes the current document.
                this.SetDocument(swapedPagesDocument);
                Metered.ReportBytesUsage(swapedPagesDocument.GetStream().Length);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("SwapPages: completed.");
            }

            return this;
        }

        /// <summary>
        /// Rotates the pages in the document.
        /// </summary>
        /// <param name="rotateOptions">The rotate options.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger RotatePages(IRotateOptions rotateOptions)
        {
            // Merging first means the rotation applies to pages of the combined document.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (rotateOptions == null)
            {
                throw new ArgumentNullException("rotateOptions");
            }

            this.GetLogger().Trace("RotatePages: started.");
            try
            {
                // The rotate job is built from the caller's options and the load options.
                LoadOptions2 rotateSettings = JobFactory.CreateRotateJob(rotateOptions, this.GetLoadOptions());
                StreamContext rotatedPagesDocument = new DocumentLoader11().LoadDocument(this.GetDocumentStream(), rotateSettings);
                // The rotated result becomes the current document and is rewound for the next
                // call.
                this.SetDocument(rotatedPagesDocument);
                Metered.ReportBytesUsage(rotatedPagesDocument.GetStream().Length);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("RotatePages: completed.");
            }

            return this;
        }

        /// <summary>
        /// Gets the document info.
        /// </summary>
        /// <returns>Returns the document info as <see cref="IDocumentInfo"/>.</returns>
        public IDocumentInfo GetDocumentInfo()
        {
            // Merging first means the reported info describes the combined document after pending
            // joins.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            this.GetLogger().Trace("GetDocumentInfo: started.");
            try
            {
                HandlerBase loadSettings = JobFactory.CreateLoadJob(this.GetLoadOptions());
                // The loader is given the MemoryStream returned by CopyStream rather than the
                // current stream.
                MemoryStream ms = StreamHelper2.CopyStream(this.GetDocumentStream());
                DocumentMetadata documentInfo = new DocumentLoader10().LoadDocument(ms, loadSettings);
                // The info is built from both the load options and the loaded metadata; it is
                // returned from inside try, and finally still logs.
                return MergeFactory.CreateDocumentInfo(this.GetLoadOptions(), documentInfo);
            }
            catch (Exception exc)
            {
                var ex = GalnoRasMergerException.GetException(exc);
                this.GetLogger().Error(ex.Message, ex);
                throw ex;
            }
            finally
            {
                this.GetLogger().Trace("GetDocumentInfo: completed.");
            }
        }

        /// <summary>
        /// Generates the document preview.
        /// </summary>
        /// <param name="previewOptions">The preview options.</param>
        public void GeneratePreview(IPreviewOptions previewOptions)
        {
            // splitSize is declared before the pending merge and the null check, and totals
            // preview bytes for metering.
            long splitSize = 0;

            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (previewOptions == null)
            {
                throw new ArgumentNullException("previewOptions");
            }

            this.GetLogger().Trace("GeneratePreview: started.");
            try
            {
                // The preview options are validated against the loaded type before the mode is
                // read.
                previewOptions.Validate(this.GetLoadOptions().Type);
                // The preview FileType is formed by prefixing Mode with a dot, e.g. a Mode that
                // formats as png gives .png; only its Extension is used below, for file paths.
                FileType mode = FileType.FromExtension(string.Format(".{0}", previewOptions.Mode));
                RenderOptions3 settings = JobFactory.CreatePreviewJob(previewOptions, this.GetLoadOptions());
                Stream stream = StreamHelper2.CopyStream(this.GetDocumentStream());
                // Each ImageResult carries its own page number, which keys the caller stream or
                // file path, so outputs are named by page rather than by list position.
                List<ImageResult> documentPreview = new DocumentLoader9().LoadDocuments(stream, settings);

                // With CreateStream, the caller supplies a stream per page, and ReleaseStream,
                // when set, gets it back in finally even when the copy fails.
                if (previewOptions.CreateStream != null)
                {
                    foreach (ImageResult image in documentPreview)
                    {
                        Stream pageStream = previewOptions.CreateStream(image.GetPageNumber());
                        try
                        {
                            StreamHelper2.CopyStream(image.GetStream(), pageStream);
                            splitSize += pageStream.Length;
                        }
                        finally
                        {
                            if (previewOptions.ReleaseStream != null)
                                previewOptions.ReleaseStream(image.GetPageNumber(), pageStream);
                        }
                    }
                }
                else
                {
                    // Without CreateStream, each image is saved to GetPathByPageNumber(page,
                    // extension) and its length is counted.
                    foreach (ImageResult image in documentPreview)
                    {
                        this.SaveStream(previewOptions.GetPathByPageNumber(image.GetPageNumber(), mode.Extension), image.GetStream());
                        splitSize += image.GetStream().Length;
                    }
                }

                // One metering call covers all preview images; it is skipped if any write throws.
                Metered.ReportBytesUsage(splitSize);
            }
            catch (Exception ex)
            {
                var e = GalnoRasMergerException.GetException(ex);
                this.GetLogger().Error(e.Message, e);
                throw e;
            }
            finally
            {
                this.GetLogger().Trace("GeneratePreview: completed.");
            }
        }

        /// <summary>
        /// Saves the merged document to the specifed stream.
        /// </summary>
        /// <param name="document">The document stream.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Save(Stream document)
        {
            ISaveOptions saveOptions;
            // A null target is rejected before logging starts.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            this.GetLogger().Trace("Save: started.");
            try
            {
                // SaveOptions are built from the loaded type; SaveDocument only checks them for
                // null.
                saveOptions = new SaveOptions(this.GetLoadOptions().Type);
                this.SaveDocument(document, saveOptions);
            }
            catch (Exception ex)
            {
                var e = GalnoRasMergerException.GetException(ex);
                this.GetLogger().Error(e.Message, e);
                throw e;
            }
            finally
            {
                this.GetLogger().Trace("Save: completed.");
            }

            return this;
        }

        /// <summary>
        /// Saves the merged document to the specifed stream.
        /// </summary>
        /// <param name="document">The document stream.</param>
        /// <param name="saveOptions">The save options.</param>
        private void SaveDocument(Stream document, ISaveOptions saveOptions)
        {
            // This is where a stream save merges pending joins, so Join followed directly by Save
            // writes the combined document.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (saveOptions == null)
            {
                throw new ArgumentNullException("saveOptions");
            }

            // The current document is copied into the caller's stream, which is not disposed here.
            StreamHelper2.CopyStream(this.GetDocumentStream(), document);
        }

        /// <summary>
        /// Saves merged document to the specified path,
        /// if the path holds only a file name, saves the file to the default output directory.
        /// </summary>
        /// <param name="filePath">The save file path.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Save(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            // path.GetFileName()
            // Returns the file name and extension of the specified path string. 
            // A return value of null or String.Empty indicates that path does not include filename.
            // path = The path string to get the filename & extension from.
            string outFileName = Path.GetFileName(filePath);

            // A bare file name equals its own GetFileName: "out.pdf" gives true and is saved in
            // the default directory, while "docs/out.pdf" gives "out.pdf", so false, and the path
            // is used as given.
            bool defaultDir = filePath == outFileName;
            return this.Save(filePath, defaultDir);
        }
        
        /// <summary>
        /// Saves merged document to the specified path,
        /// if useDefaultDirectory is enabled, saves the file to the default output directory.
        /// </summary>
        /// <param name="filePath">The save file path.</param>
        /// <param name="useDefaultDirectory">Whether to save the file to the default output directory.</param>
        /// <returns>Returns the current instance.</returns>
        public IMerger Save(string filePath, bool useDefaultDirectory)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            this.GetLogger().Trace("Save: started.");
            try
            {
                // path.GetFileName()
                // Returns the file name and extension of the specified path string. 
                // A return value of null or String.Empty indicates that path does not include filename.
                // path = The path string to get the filename & extension from.
                string outFileName = Path.GetFileName(filePath);
                // When requested, any directory in filePath is dropped and the name is placed
                // under PathHelper.GetDefaultDirectory(); for example "docs/out.pdf" becomes that
                // directory combined with "out.pdf".
                if (useDefaultDirectory)
                {
                    filePath = Path.Combine(PathHelper.GetDefaultDirectory(), outFileName);
                }

                // The file keeps the loaded type, since the save options are built from it.
                SaveOptions saveOptions = new SaveOptions(this.GetLoadOptions().Type);
                this.SaveDocument(filePath, saveOptions);

            }
            catch (Exception ex)
            {
                var e = GalnoRasMergerException.GetException(ex);
                this.GetLogger().Error(e.Message, e);
                throw e;
            }
            finally
            {
                this.GetLogger().Trace("Save: completed.");
            }

            return this;
        }

        /// <summary>
        /// Saves merged document to the specified path based on the specified save options.
        /// </summary>
        /// <param name="filePath">The file path</param>
        /// <param name="saveOptions">The save options.</param>
        private void SaveDocument(string filePath, ISaveOptions saveOptions)
        {
            // Path saves merge pending joins here, just as SaveDocument for streams does.
            if (loadOriginalDocument)
            {
                this.JoinPending();
            }

            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (saveOptions == null)
            {
                throw new ArgumentNullException("saveOptions");
            }

            // The current document stream is written to the resolved path through SaveStream.
            this.SaveStream(filePath, this.GetDocumentStream());
        }

        /// <summary>
        /// Saves Stream to the specified path.
        /// </summary>
        /// <param name="filePath">The save file path.</param>
        /// <param name="inputStream">The input stream.</param>
        private void SaveStream(string filePath, Stream inputStream)
        {
            // Save, Split and GeneratePreview all write files through this method; both arguments
            // are checked before FileHelper.SaveStream writes the file.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (inputStream == null)
            {
                throw new ArgumentNullException("inputStream");
            }

            FileHelper.SaveStream(filePath, inputStream);
        }
        #endregion
    }
}
