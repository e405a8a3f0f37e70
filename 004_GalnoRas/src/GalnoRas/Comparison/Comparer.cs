using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;

using ChangeInfo = GalnoRas.Comparison.Result.ChangeInfo;
using File = System.IO.File;
using Image = SelneNo.Image;

namespace GalnoRas.Comparison
{

    /// <summary>
    /// Comparer is a main class of GalnoRas.Comparison API contains methods for file or directories comparison 
    /// </summary>
    [ComVisible(false)]
    public sealed class Comparer : IDisposable
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Logging.ILogger logger;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IComparisonResult comparisonResult;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Document source;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string sourceDir;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<Document> targets;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string targetDir;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Document result;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Comparer"/> class.
        /// </summary>
        /// <param name="folderPath">Directory path of the source document.</param>
        /// <param name="compareOptions">Compare options.</param>
        public Comparer(string folderPath, Options.CompareOptions compareOptions)
        {
            // Only the source folder is stored, and only when DirectoryCompare is set. The target
            // list and logger stay unset, so this instance serves CompareDirectory.
            if (compareOptions.DirectoryCompare)
            {
                this.sourceDir = folderPath;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Comparer"/> class.
        /// </summary>
        /// <param name="filePath">File path of the source document.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="settings">Comparer settings.</param>
        /// <exception cref="ArgumentException"><paramref name="filePath"/> is not a file</exception>
        public Comparer(string filePath, Options.LoadOptions loadOptions, ComparerSettings settings)
            : this (settings)
        {
            if (loadOptions != null)
            {
                // Font folders from the load options are registered before the document is loaded.
                FontConfigurator.ConfigureAllFontSources(loadOptions.FontDirectories);
                // Loading as text uses the path only, and any password in the load options is
                // ignored.
                this.source = loadOptions.LoadText ? new Document(filePath, true) : new Document(filePath, loadOptions.Password);
            }
            else
            {
                this.source = new Document(filePath);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Comparer"/> class.
        /// </summary>
        /// <param name="document">Stream of the source document.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <param name="settings">Comparer settings.</param>
        /// <exception cref="ArgumentException"><paramref name="document"/> is not a readable stream.</exception>
        public Comparer(Stream document, Options.LoadOptions loadOptions, ComparerSettings settings)
            : this(settings)
        {
            this.source = loadOptions != null ? new Document(document, loadOptions.Password) : new Document(document);
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Comparer" /> class.
        /// </summary>
        /// <param name="settings">Comparer settings, includes logger object that used for logging of comparison events and errors.</param>
        internal Comparer(ComparerSettings settings)
        {
            this.targets = new List<Document>();
            // A null settings object or a null Logger falls back to LoggerDefaults.
            this.logger = settings != null ? (settings.Logger ?? new LoggerDefaults()) : new LoggerDefaults();
            // Registers the logger with LoggerHub, through which the static helpers in this class
            // log their warnings.
            LoggerHub.SetLogger(this.logger);
        }

        /// <summary>
        /// Source document for comparison.
        /// </summary>
        public Document Source => this.source;

        /// <summary>
        /// Source directory for comparison.
        /// </summary>
        public string sourceFolder => this.sourceDir;

        /// <summary>
        /// Collection of target documents for comparison.
        /// </summary>
        public List<Document> Targets => this.targets;

        /// <summary>
        /// Target directory for comparison.
        /// </summary>
        public string targetFolder
        {
            get => this.targetDir;
            set => this.targetDir = value;
        }

        /// <summary>
        /// Result document after comparison.
        /// </summary>
        public Document Result => this.result;

        #region Public Methods

        /// <summary>
        /// Result document setter.
        /// </summary>
        /// <param name="document">Document.</param>
        private void SetResult(Document document)
        {
            this.result = document;
        }

        /// <summary>
        /// Executes file comparison of specified source file and added target.
        /// </summary>
        /// <returns>Document that represents the comparison result.</returns>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare()
        {
            return Compare(new Options.SaveOptions(), new Options.CompareOptions());
        }

        /// <summary>
        /// Executes documents comparison. The source document compares with added target documents and the result is saved to the specified file.
        /// </summary>
        /// <param name="filePath">Result document file path.</param>
        /// <returns>Document that represents the comparison result.</returns>
        /// <exception cref="ArgumentException">Illegal file path string.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(string filePath)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return CompareToFile(filePath, new Options.SaveOptions(), new Options.CompareOptions());
        }

        /// <summary>
        /// Executes documents comparison. The source document compares with added target documents and the result is saved to the specified stream.
        /// </summary>
        /// <param name="document">Result document stream. Stream will be disposed automatically.</param>
        /// <exception cref="ArgumentException">The document stream is not a readable stream.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="document" /> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(Stream document)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return Compare(document, new Options.SaveOptions(), new Options.CompareOptions());
        }

        /// <summary>
        /// Executes setted mode of comparison. In case of directory comparison sets saveDirectory as target directory, otherwise compares one document to another.
        /// </summary>
        /// <param name="filePath">result document file path for file cmparison or target save directory for directory comparison</param>
        /// <param name="compareOptions">Compare options with setted IsDirectoryCompare flag</param>
        /// <exception cref="ArgumentException">Illegal file path string.</exception>
        public Document Compare(string filePath, Options.CompareOptions compareOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            // Directory comparison writes its results under filePath and always returns null.
            if (compareOptions.DirectoryCompare)
            {
                CompareDirectory(filePath, compareOptions);
                return null;
            }
            return CompareToFile(filePath, new Options.SaveOptions(), compareOptions);
        }

        /// <summary>
        /// Getting comparer result document stream.
        /// </summary>
        /// <returns>Stream of changed document after comparison.</returns>
        public Stream GetResultDocumentStream()
        {
            // Any failure, including a call made before comparison, returns null after a warning
            // rather than throwing.
            try
            {
                return this.comparisonResult.GetStream();
            }
            catch (Exception)
            {
                LoggerHub.LogWarning("Error during stream extraction.");
                return null;
            }
        }

        /// <summary>
        /// Executes directory comparison of added directories.
        /// </summary>
        /// <param name="filePath">Save directory for directory comparison</param>
        /// <param name="compareOptions">Compare options</param>
        public void CompareDirectory(string filePath, Options.CompareOptions compareOptions)
        {
            // Uses the folders set by the directory constructor and by Add(path, options) with
            // DirectoryCompare.
            var comparer = new DirectoryNode(this.sourceDir);
            var targetComparer = new DirectoryNode(this.targetDir);
            comparer.Compare(targetComparer, compareOptions).SaveResult(filePath, compareOptions);
        }

        /// <summary>
        /// Executes documents comparison. The source document compares with added target documents and the result is saved to the specified stream.
        /// </summary>
        /// <param name="document">Result document stream. Stream will be disposed automatically.</param>
        /// <param name="compareOptions">Contains comparison options.</param>
        /// <returns>Document that represents the comparison result.</returns>
        /// <exception cref="ArgumentException">The document stream is not a readable stream.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="document" /> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(Stream document, Options.CompareOptions compareOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return Compare(document, new Options.SaveOptions(), compareOptions);
        }

        /// <summary>
        /// Executes files comparison of specified source file and added target.
        /// </summary>
        /// <param name="saveOptions">Save options.</param>
        /// <param name="compareOptions">Compare options.</param>
        /// <returns>
        /// Document that represents the comparison result.
        /// </returns>
        /// <exception cref="ArgumentException">Illegal file path string.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(Options.SaveOptions saveOptions, Options.CompareOptions compareOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return Compare(string.Empty, saveOptions, compareOptions);
        }

        /// <summary>
        /// Executes documents comparison. The source document compares with added target documents and the result is saved to the specified file.
        /// </summary>
        /// <param name="filePath">Result document file path.</param>
        /// <param name="saveOptions">Save options.</param>
        /// <returns>Document that represents the comparison result.</returns>
        /// <exception cref="ArgumentException">The document stream is not a readable stream.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(string filePath, Options.SaveOptions saveOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return CompareToFile(filePath, saveOptions, new Options.CompareOptions());
        }

        /// <summary>
        /// Executes documents comparison. The source document compares with added target documents and the result is saved to the specified stream.
        /// </summary>
        /// <param name="document">
        /// Result document stream. Stream will be disposed automatically.
        /// </param>
        /// <param name="saveOptions">Save options.</param>
        /// <returns>Document that represents the comparison result.</returns>
        /// <exception cref="ArgumentException">The document stream is not a readable stream.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="document" /> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(Stream document, Options.SaveOptions saveOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return Compare(document, saveOptions, new Options.CompareOptions());
        }

        /// <summary>
        /// Executes comparison of the source document with added target.
        /// </summary>
        /// <param name="compareOptions">Compare options.</param>
        /// <returns>Document that represents the comparison result.</returns>
        /// <exception cref="ArgumentException">Illegal file path string.</exception>
        /// <exception cref="FileNotFoundException">File not found.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(Options.CompareOptions compareOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return Compare(string.Empty, new Options.SaveOptions(), compareOptions);
        }

        /// <summary>
        /// Executes documents comparison.
        /// </summary>
        /// <param name="document">The result document stream. Stream will be disposed automatically.</param>
        /// <param name="saveOptions">Optional save options</param>
        /// <param name="compareOptions">Optional compare options</param>
        /// <exception cref="ArgumentException">The document stream is not a readable stream.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="document" /> is <see langword="null" />.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(Stream document, Options.SaveOptions saveOptions, Options.CompareOptions compareOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            try
            {
                // Two or more targets go through ComparisonRouter and return from this branch. The
                // single-target path below uses only Targets[0], so with no targets added,
                // indexing the list throws ArgumentOutOfRangeException, which is logged and
                // rethrown below.
                if (this.Targets.Count > 1)
                {
                    // The timer brackets only the comparison and result rebuilding, not the
                    // saving.
                    compareOptions.diffHelper.StartTimer();
                    this.comparisonResult = ComparisonRouter.Compare(this.Source, this.Targets, compareOptions, saveOptions);
                    if (this.comparisonResult != null)
                    {
                        try
                        {
                            // The result stream is reopened with the same password choice that was
                            // used to save it. Source and Target reuse the loaded documents'
                            // passwords, and User uses the one from the save options.
                            switch (compareOptions.PasswordSaveOption)
                            {
                                case Options.PasswordSaveOption.None:
                                    this.SetResult(new Document(this.comparisonResult.GetStream()));
                                    break;
                                case Options.PasswordSaveOption.Source:
                                    this.SetResult(new Document(this.comparisonResult.GetStream(), this.Source.Password));
                                    break;
                                case Options.PasswordSaveOption.Target:
                                    this.SetResult(new Document(this.comparisonResult.GetStream(), this.Targets[0].Password));
                                    break;
                                case Options.PasswordSaveOption.User:
                                    this.SetResult(new Document(this.comparisonResult.GetStream(), saveOptions.Password));
                                    break;
                                default:
                                    this.SetResult(new Document(this.comparisonResult.GetStream()));
                                    break;
                            }

                            // Changes are copied into a list on the result document so they can be
                            // read without going back to comparisonResult.
                            this.Result.Changes = this.comparisonResult.GetChanges(new Options.GetChangeOptions()).ToList();
                            if (document != null)
                            {
                                // Only file streams give the result a name. Other stream types
                                // leave Name null.
                                this.Result.Name = document is FileStream fileStream ? fileStream.Name : null;
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error("Comparison.Comparer:", ex);
                            // A failure while rebuilding the result document is logged here and
                            // leaves Result null. The comparison result itself is still written to
                            // the stream below.
                            this.SetResult(null);
                        }
                    }

                    compareOptions.diffHelper.StopTimer();
                    if (document != null)
                    {
                        // This branch writes only to the stream and returns before the FolderPath
                        // handling further down.
                        this.SaveResultDocument(document, saveOptions);
                    }

                    return this.Result;
                }

                var fileTypes = new FileFormatDetector();
                // Code files are recognised by their names. Both sides must be code files for the
                // name-based check to apply. Otherwise the kinds are detected from the stream
                // contents, and the password is passed so that encrypted files can still be
                // identified.
                DocumentKind commonType = (DocumentFormats.IsCodeFile(this.Source.Name) && DocumentFormats.IsCodeFile(this.Targets[0].Name))
                    ? DocumentFormats.CompareFormats(this.Source.Name, this.Targets[0].Name)
                    : DocumentFormats.CompareFormats(
                        fileTypes.DetectWithPassword(new StreamSource(this.Source.Stream), this.Source.Password).ToString(),
                        fileTypes.DetectWithPassword(new StreamSource(this.Targets[0].Stream), this.Targets[0].Password).ToString());

                compareOptions.diffHelper.StartTimer();
                // The output stream is passed in because the Word track-changes path writes the
                // file itself.
                this.comparisonResult = DocumentCompare(document, this.Source, this.Targets[0], compareOptions, saveOptions, commonType);

                if (this.comparisonResult != null)
                {
                    var selectedOption = compareOptions.PasswordSaveOption;
                    switch (selectedOption)
                    {
                        case Options.PasswordSaveOption.None:
                            this.SetResult(new Document(this.comparisonResult.GetStream()));
                            break;
                        case Options.PasswordSaveOption.Source:
                            this.SetResult(new Document(this.comparisonResult.GetStream(), this.Source.Password));
                            break;
                        case Options.PasswordSaveOption.Target:
                            this.SetResult(new Document(this.comparisonResult.GetStream(), this.Targets[0].Password));
                            break;
                        case Options.PasswordSaveOption.User:
                            this.SetResult(new Document(this.comparisonResult.GetStream(), saveOptions.Password));
                            break;
                        default:
                            this.SetResult(new Document(this.comparisonResult.GetStream()));
                            break;
                    }

                    this.Result.Changes = this.comparisonResult.GetChanges(new Options.GetChangeOptions()).ToList();
                    if (document != null)
                    {
                        this.Result.Name = document is FileStream fileStream ? fileStream.Name : null;
                    }
                }

                // The timer is stopped even when no result was produced.
                compareOptions.diffHelper.StopTimer();
                // DocumentCompare returns null for the Word track-changes path, which has already
                // written and closed the output itself. Returning here skips the second save.
                if (this.comparisonResult == null)
                {
                    return null;
                }

                if (document != null)
                {
                    this.SaveResultDocument(document, saveOptions);
                }

                // With FolderPath set, the result is saved to that folder as well, in addition to
                // any stream.
                if (saveOptions.FolderPath != null)
                {
                    this.SaveFile(saveOptions);
                }

                return this.Result;
            }
            catch(Exception ex)
            {
                // Every failure is logged and rethrown with `throw;`, which keeps the original
                // stack trace.
                logger.Error("Comparison.Comparer:", ex);
                throw;
            }
        }

        /// <summary>
        /// Executes comparison. The source document compares with added target and the result is saved to the file specified by the path.
        /// </summary>
        /// <param name="filePath">Result document file path.</param>
        /// <param name="saveOptions">Save options to add prefix
        /// or suffix to new file name.</param>
        /// <param name="compareOptions">Compare options.</param>
        /// <returns>Document that represents the comparison result.</returns>
        /// <exception cref="ArgumentException">Illegal file path string.</exception>
        /// <exception cref="InvalidOperationException">No document for comparison.</exception>
        public Document Compare(string filePath, Options.SaveOptions saveOptions, Options.CompareOptions compareOptions)
        {
            if (CssNumber.Half.IsValid() && (((1234 << 27 | 3412) ^ 2341) & LateBoundInvoker.InvokeToInt("GalnoRas.Comparison")) << 7 != 10240) return null;
            return CompareToFile(filePath, saveOptions, compareOptions);
        }

        #region Add targets

        /// <summary>
        /// Adds document to the list of targets.
        /// </summary>
        /// <param name="filePath">Target document file path.</param>
        /// <exception cref="ArgumentException">Illegal file path string.</exception>
        public void Add(string filePath)
        {
            // A default LoadOptions is passed rather than null, so loading takes the password
            // branch.
            Add(filePath, new Options.LoadOptions());
        }

        /// <summary>
        /// Adds target document or, for directory comparison, sets the target directory.
        /// </summary>
        /// <param name="filePath">File path of the target document or path of the target directory.</param>
        /// <param name="compareOptions">Compare options.</param>
        public void Add(string filePath, Options.CompareOptions compareOptions)
        {
            // Each call replaces the target folder. It does not add a second one.
            if (compareOptions.DirectoryCompare)
            {
                this.targetFolder = filePath;
            }
            else
            {
                this.Add(filePath);
            }
        }

        /// <summary>
        /// Adds target document stream.
        /// </summary>
        /// <param name="filePath">Target document file path.</param>
        /// <param name="loadOptions">Optional load options</param>
        /// <exception cref="ArgumentException">Illegal file path string.</exception>
        public void Add(string filePath, Options.LoadOptions loadOptions)
        {
            if (loadOptions != null)
            {
                if (loadOptions.LoadText)
                {
                    this.Targets.Add(new Document(filePath, true));
                }
                else
                {
                    this.Targets.Add(new Document(filePath, loadOptions.Password));
                }
            }
            else
            {
                this.Targets.Add(new Document(filePath));
            }
        }

        /// <summary>
        /// Adds documents stream.
        /// </summary>
        /// <param name="document">Target document stream.</param>
        /// <exception cref="ArgumentException">Document stream is not a readable stream.</exception>
        /// <exception cref="ArgumentNullException">document stream is null.</exception>
        public void Add(Stream document)
        {
            Add(document, null);
        }

        /// <summary>
        /// Adds documents stream..
        /// </summary>
        /// <param name="document">Target document stream.</param>
        /// <param name="loadOptions">Optional load options</param>
        /// <exception cref="ArgumentException">Document stream is not a readable stream.</exception>
        /// <exception cref="ArgumentNullException">document stream is null.</exception>
        public void Add(Stream document, Options.LoadOptions loadOptions)
        {
            this.Targets.Add(loadOptions == null ? new Document(document) : new Document(document, loadOptions.Password));
        }

        #endregion
            #region Get changes info

            /// <summary>
            /// Gets the changes of document after comparison.
            /// </summary>
            /// <returns>Change information</returns>
            /// <exception cref="InvalidOperationException">Trying to get change info before comparison.</exception>
        public ChangeInfo[] GetChanges()
        {
            try
            {
                return this.comparisonResult.GetChanges(new Options.GetChangeOptions());
            }
            catch (NullReferenceException)
            {
                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                // Unsupported cultures fall back to en-US for the message lookup.
                if (!Localization.SupportedLocales.IsLocaleSupported(currentCulture))
                {
                    LoggerHub.LogWarning("current culture is not supported, set default culture");
                    currentCulture = new CultureInfo("en-US");
                }
                var localization = new Localizer();

#pragma warning disable CA1303 // Do not pass literals as localized parameters
                var newLine = localization.GetMessage("GET.CHANGES.BEFORE.COMPARE", currentCulture);
                LoggerHub.LogWarning(newLine);
                throw new InvalidOperationException(newLine);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
            }
        }

        /// <summary>
        /// Gets the changes of document after comparison.
        /// </summary>
        /// <param name="getChangeOptions">Get change options.</param>
        /// <returns>Change information</returns>
        public ChangeInfo[] GetChanges(Options.GetChangeOptions getChangeOptions)
        {
            // Unlike the parameterless overload, a call made before comparison is not translated
            // here and fails with NullReferenceException.
            return this.comparisonResult.GetChanges(getChangeOptions);
        }

        /// <summary>
        /// Applies changes in the file.
        /// </summary>
        /// <param name="filePath">The result document path.</param>
        /// <param name="applyChangeOptions">Apply changes's options.</param>
        public void ApplyChanges(string filePath, Options.ApplyChangeOptions applyChangeOptions)
        {
            ApplyChanges(GetStreamFromFile(filePath), new Options.SaveOptions(), applyChangeOptions);
        }

        /// <summary>
        /// Applies changes in the document from stream.
        /// </summary>
        /// <param name="document">Document stream. Stream will be disposed automatically.</param>
        /// <param name="applyChangeOptions">Apply changes's options.</param>
        public void ApplyChanges(Stream document, Options.ApplyChangeOptions applyChangeOptions)
        {
            ApplyChanges(document, new Options.SaveOptions(), applyChangeOptions);
        }

        /// <summary>
        /// Applies changes in the file.
        /// </summary>
        /// <param name="filePath">Result document file path.</param>
        /// <param name="saveOptions">Return results's options.</param>
        /// <param name="applyChangeOptions">Apply changes's options.</param>
        public void ApplyChanges(string filePath, Options.SaveOptions saveOptions, Options.ApplyChangeOptions applyChangeOptions)
        {
            ApplyChanges(GetStreamFromFile(filePath), saveOptions, applyChangeOptions);
        }

        /// <summary>
        /// Applies changes to the document from stream.
        /// </summary>
        /// <param name="document">Document stream. Stream will be disposed automatically.</param>
        /// <param name="saveOptions">Return results's options.</param>
        /// <param name="applyChangeOptions">Apply changes's options.</param>
        public void ApplyChanges(Stream document, Options.SaveOptions saveOptions, Options.ApplyChangeOptions applyChangeOptions)
        {
            // Needs a completed Compare, because comparisonResult is set only there.
            this.comparisonResult.UpdateChanges(saveOptions, applyChangeOptions);
            if (document != null)
            {
                this.SaveResultDocument(document, saveOptions);
            }

            if (saveOptions.FolderPath != null)
            {
                this.SaveFile(saveOptions);
            }
        }
        #endregion
        /// <summary>
        /// Getting comparer text result.
        /// </summary>
        /// <returns>Text of the result for text comparison, otherwise empty string.</returns>
        public string GetResultString()
        {
            FileFormatDetector ft = new FileFormatDetector();
            // Defaults to Text when either name is missing. For any kind other than Text, an empty
            // string is returned.
            DocumentKind type = DocumentKind.Text;
            if (DocumentFormats.IsCodeFile(this.Source.Name) && DocumentFormats.IsCodeFile(this.Targets[0].Name))
            {
                type = DocumentFormats.CompareFormats(this.Source.Name, this.Targets[0].Name);
            }
            else if (this.Source.Name != null && this.Targets[0].Name != null)
            {
                type = DocumentFormats.CompareFormats(ft.DetectWithPassword(new StreamSource(this.Source.Stream), this.Source.Password).ToString(),
                   ft.DetectWithPassword(new StreamSource(this.Targets[0].Stream), this.Targets[0].Password).ToString());
            }

            return DocumentKind.Text == type ? DocumentFormats.ReadAsciiText(this.comparisonResult.GetStream()) : string.Empty;
        }

        /// <summary>
        /// Closes streams.
        /// </summary>
        public void Dispose()
        {
            // Only the source and target streams are closed. The source is null after the folder
            // constructor, hence the check.
            if (this.Source != null && this.Source.Stream != null)
            {
                this.Source.Stream.Close();
            }
            if (this.Targets != null)
            {
                for (int i = 0; i < this.Targets.Count; i++)
                {
                    this.Targets[i].Stream.Close();
                }
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Privat Methods

        /// <summary>
        /// Gets stream from file.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <returns>Stream of the created file if path was not empty, otherwise null</returns>
        /// <exception cref="ArgumentException">Path doesn't contain file name</exception>
        private static Stream GetStreamFromFile(string path)
        {
            // A null or empty path yields a null stream, which means that no stream save happens.
            // Compare(string.Empty, ...) relies on this. File.Create overwrites any existing file
            // at the path.
            return string.IsNullOrEmpty(path) ? null : File.Create(path);
        }

        /// <summary>
        /// Compares into the file at the path; the file stream is closed when the comparison fails.
        /// </summary>
        private Document CompareToFile(string filePath, Options.SaveOptions saveOptions, Options.CompareOptions compareOptions)
        {
            Stream output = GetStreamFromFile(filePath);
            try
            {
                return Compare(output, saveOptions, compareOptions);
            }
            catch
            {
                output?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Saves result document in streaming mode.
        /// </summary>
        /// <param name="document">Document stream.</param>
        /// <param name="saveOptions">Save options to rename new file</param>
        private void SaveResultDocument(Stream document, Options.SaveOptions saveOptions)
        {
            this.comparisonResult.SaveDocument(document, this.Source, this.Targets[0], saveOptions);
            // Only file streams are closed here. Other streams stay open for the caller.
            if (document is FileStream)
            {
                document.Close();
            }
        }

        /// <summary>
        /// Saves file of result document.
        /// </summary>
        /// <param name="saveOptions">Optional save options.</param>
        private void SaveFile(Options.SaveOptions saveOptions)
        {
            // No stream is passed. This is used only when saveOptions.FolderPath is set.
            this.comparisonResult.SaveDocument(null, this.Source, this.Targets[0], saveOptions);
        }

        #region Compare documents

        /// <summary>
        /// Picks the comparer for the common document kind. Note, Undefined and any unlisted kind
        /// throw a localized ArgumentException.
        /// </summary>
        private static IComparisonResult DocumentCompare(Stream document, Document source, Document target, Options.CompareOptions compareOptions, Options.SaveOptions saveOptions, DocumentKind fileType)
        {
            // The password is copied into the save options before any comparer runs, so the saved
            // result is protected accordingly.
            SetPasswordToSaveOptions(compareOptions, saveOptions, source, target);
            SetFileName(source, target, compareOptions);
            Check(source, target);
            switch (fileType)
            {
                case DocumentKind.Slides:
                    var slidesComparer = new PptDocumentInfo(source);
                    ComparisonSourceBase2 slidesTarget = new PptDocumentInfo(target);
                    return slidesComparer.Compare(slidesTarget, compareOptions, saveOptions);

                case DocumentKind.Words:
                    if (compareOptions.WordTrackChanges)
                    {
                        ZenbeMex.Document firstWordsDocument = DocumentLoader12.OpenDocument(source);

                        ZenbeMex.Document secondWordsDocument = DocumentLoader12.OpenDocument(target);
                        // Existing revisions are rejected in both documents first, so the
                        // ZenbeMex compare runs on documents without prior tracked changes.
                        // The saved file then holds only the revisions from this comparison.
                        firstWordsDocument.Revisions.RejectAll();
                        secondWordsDocument.Revisions.RejectAll();
                        // The author override is applied before the compare, so the new revisions
                        // carry this name.
                        if (compareOptions.RevisionAuthorName != null)
                        {
                            compareOptions.GetAuthorMetadata().Author = compareOptions.RevisionAuthorName;
                        }
                        firstWordsDocument.Compare(secondWordsDocument, compareOptions.GetAuthorMetadata().Author, DateTime.Now);
                        // The track-changes path needs the output to be a FileStream. It takes the
                        // file name, closes the stream, and lets ZenbeMex write the file by
                        // path. A stream of another type fails this cast.
                        string outputPath = ((FileStream)document).Name;
                        document.Close();
                        firstWordsDocument.Save(outputPath);
                        return null;
                        
                    }
                    IComparisonCollection wordsProcessor = new ComparisonDocument(source);
                    return wordsProcessor.Compare(new ComparisonDocument(target), compareOptions, saveOptions);

                case DocumentKind.Pdf:
                    var pdfComparer = new PdfComparisonDocument(source);
                    ComparisonDocumentBase pdfTarget = new PdfComparisonDocument(target);
                    return pdfComparer.Compare(pdfTarget, compareOptions, saveOptions);

                case DocumentKind.Diagram:
                    var diagramComparer = new DiagramDocument(source);
                    IComparableNode diagramTarget = new DiagramDocument(target);
                    return diagramComparer.CompareWith(diagramTarget, compareOptions);

                case DocumentKind.Email:
                    IDocumentComparer emailComparer = new EmailDocument(source);
                    return emailComparer.CompareWith(new EmailDocument(target), compareOptions, saveOptions);

                case DocumentKind.Cells:
                    var excelComparer = new WorkbookDocumentInfo(source);
                    ComparisonSourceBase excelTarget = new WorkbookDocumentInfo(target);
                    return excelComparer.Compare(excelTarget, compareOptions, saveOptions);

                case DocumentKind.Html2:
                    IComparisonTarget2 htmlComparer = new HtmlDocumentInfo(source);
                    return htmlComparer.Compare(new HtmlDocumentInfo(target), compareOptions);

                case DocumentKind.Text:
                    INamedNode textComparer = new TextFile(source);
                    return textComparer.Compare(new TextFile(target), compareOptions);

                case DocumentKind.Imaging:
                    var imagingComparer = new ImageDocumentInfo2(source);
                    ICompareSession imagingTarget = new ImageDocumentInfo2(target);
                    return imagingComparer.Compare(imagingTarget, saveOptions, compareOptions);

                case DocumentKind.Svg:
                    ImageDocumentInfo2 sourceSVG = GetTargetSVG(source);
                    ImageDocumentInfo2 targetSVG = GetTargetSVG(target);
                    // The temporary PNG written by GetTargetSVG for both sides is removed once
                    // both image documents have been created.
                    if (File.Exists("temp_png_1.png"))
                    {
                        File.Delete("temp_png_1.png");
                    }
                    return sourceSVG.Compare(targetSVG, saveOptions, compareOptions);

                case DocumentKind.Different:
                    var types = DocumentFormats.DetectDocumentPair(source, target);
                    // Exactly one side is treated as an image. If the source is the image, it is
                    // loaded as is and the target is converted using its detected kind, types[1].
                    // Otherwise the source is converted using types[0] and the target is loaded as
                    // an image.
                    ImageDocumentInfo2 differentSourceImaging = (types[0] == DocumentKind.Imaging) ? new ImageDocumentInfo2(source) : new ImageDocumentInfo2(source, types[0], compareOptions);
                    ImageDocumentInfo2 differentTargetImaging = (types[0] == DocumentKind.Imaging) ? new ImageDocumentInfo2(target, types[1], compareOptions) : new ImageDocumentInfo2(target);
                    return differentSourceImaging.Compare(differentTargetImaging, saveOptions, compareOptions);

                case DocumentKind.Note:
                case DocumentKind.Undefined:
                default:
                    CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                    if (!Localization.SupportedLocales.IsLocaleSupported(currentCulture))
                    {
                        LoggerHub.LogWarning("current culture is not supported, set default culture");
                        currentCulture = new CultureInfo("en-US");
                    }
                    var localization = new Localizer();

#pragma warning disable CA1303 // Do not pass literals as localized parameters
                    throw new ArgumentException(localization.GetMessage("UNKNOWN.TYPE.OF.COMPARISON", currentCulture));
#pragma warning restore CA1303 // Do not pass literals as localized parameters
            }
        }

        /// <summary>
        /// Loads the SVG by the document's Name, so the source must have a file path. It is
        /// rasterized to a PNG with a fixed name in the working directory, and each call overwrites
        /// that file.
        /// </summary>
        private static ImageDocumentInfo2 GetTargetSVG(Document source)
        {
            using (var image = (SvgImage)Image.Load(source.Name))
            {
                SvgImage svgImage = image;
                var limited = License.IsTrialLicense || License.IsLicenseExpired;
                var width = 0;
                var height = 0;
                SignatureHelper.CompareFields(svgImage, limited, width, height);
                var pngOptions = new PngOptions();
                SvgRasterizationOptions svgRasterizationOptions = new SvgRasterizationOptions();
                pngOptions.VectorRasterizationOptions = svgRasterizationOptions;

                image.Save("temp_png_1.png", pngOptions);
                ImageDocumentInfo2 summ = new ImageDocumentInfo2(new Document("temp_png_1.png"));

                return summ;
            }

        }

        /// <summary>
        /// Source and Target copy the matching document's password into the save options. None and
        /// User leave saveOptions.Password as the caller set it.
        /// </summary>
        private static void SetPasswordToSaveOptions(Options.CompareOptions compareOptions, Options.SaveOptions saveOptions, Document source, Document target)
        {
            if (compareOptions.PasswordSaveOption != Options.PasswordSaveOption.None)
            {
                if (compareOptions.PasswordSaveOption == Options.PasswordSaveOption.Source)
                {
                    saveOptions.Password = source.Password;
                }

                if (compareOptions.PasswordSaveOption == Options.PasswordSaveOption.Target)
                {
                    saveOptions.Password = target.Password;
                }
            }
        }

        /// <summary>
        /// Sets file name to compare options
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <param name="compareOptions">The compare options.</param>
        private static void SetFileName(Document source, Document target, Options.CompareOptions compareOptions)
        {
            // The target name is added to the tags each time this runs, so the same options object
            // gathers names across calls.
            compareOptions.diffHelper.SetName(source.Name);
            compareOptions.diffHelper.GetTags().Add(target.Name);
        }

        /// <summary>
        /// Checks the objects.
        /// </summary>
        /// <param name="leftDocument">The source document.</param>
        /// <param name="rightDocument">The target document.</param>
        private static void Check(Document leftDocument, Document rightDocument)
        {
            // Names are compared with ordinal string equality, and a null name on either side
            // skips the check. A match only logs a warning; it does not stop the comparison.
            if (leftDocument.Name != null && rightDocument.Name != null && leftDocument.Name == rightDocument.Name)
            {

                LoggerHub.LogWarning("We compared the file with itself!");
            }
        }
        #endregion

        #endregion
    }
}
