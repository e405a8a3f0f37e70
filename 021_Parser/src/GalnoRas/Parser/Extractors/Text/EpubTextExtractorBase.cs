/*
 * Reads an EPUB as a ZIP container and serves its text line by line through PrepareLine. On first
 * need, PreparePackages opens the container, reads the package paths listed in the container file,
 * and ConvertPackages turns each package into an EpubPackage that holds its spine paths and a
 * navigation map from the navigation control file. An EpubTableOfContents built over those
 * packages steps through content fragments. GetTextReader wraps the current fragment's text,
 * produced by the subclass's ExtractItem, in a StringReader, and PrepareLine moves to the next
 * fragment whenever one runs out. Reset disposes that reader and rewinds the table to its first
 * fragment.
 */
namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using GalnoRas.Parser.Containers;

    /// <summary>
    /// Base class for all extractors of EPUB documents.
    /// </summary>
    public abstract partial class EpubTextExtractorBase : TextExtractor
    {
        #region Private fields

        /// <summary>
        /// Reader over the text of the current fragment. It is created lazily by GetTextReader and
        /// disposed and cleared whenever the fragment changes or the extractor is reset.
        /// </summary>
        private TextReader textReader;
        /// <summary>
        /// The opened ZIP container. A non-null value also marks that PreparePackages has finished,
        /// so the packages are never built twice.
        /// </summary>
        private ZipContainer container;
        /// <summary>
        /// One EpubPackage for each spine found in the package documents listed in the container
        /// file. The list is filled by PreparePackages.
        /// </summary>
        private List<EpubPackage> packages;
        /// <summary>
        /// Table of contents built over all packages. It tracks which fragment is current and stays
        /// null until packages are prepared.
        /// </summary>
        private EpubTableOfContents table;

        #endregion

        #region Abstract methods

        /// <summary>
        /// Converts item of EPUB package to text.
        /// </summary>
        /// <param name="path">The package item path.</param>
        /// <returns>
        /// Returns text of package item in string format.
        /// </returns>
        protected abstract string ExtractItem(string path);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EpubTextExtractorBase"/> class.
        /// </summary>
        /// <param name="stream">The input stream of EPUB document.</param>
        protected EpubTextExtractorBase(Stream stream)
            : base(stream, null)
        {
            // Everything starts empty so that the first access to Count, the indexer or
            // PrepareLine triggers the lazy preparation.
            this.textReader = null;
            this.container = null;
            this.packages = null;
        }
        
        #endregion

        #region Count

        /// <summary>
        /// Gets number of EPUB packages.
        /// </summary>
        public int Count
        {
            get
            {
                // Count is the first point that forces the container to be opened and parsed, so
                // reading it can throw the parsing exceptions of PreparePackages.
                PreparePackages();
                return packages.Count;
            }
        }

        #endregion

        #region Has table of contents

        private EpubTableOfContents HasTableOfContents()
        {
            // Returns null until PreparePackages has run, which is why Reset checks for null
            // before using the result.
            return this.table;
        }

        private void HasTableOfContents(EpubTableOfContents table)
        {
            this.table = table;
        }

        #endregion

        #region Text reader

        private TextReader GetTextReader()
        {
            // The packages must be prepared first, because the table of contents that supplies the
            // fragment content is created there.
            PreparePackages();

            if (this.textReader == null)
            {
                // The table's current content is converted to text by ExtractItem. The whole
                // fragment is held in memory and then read line by line.
                this.textReader = CreateTextReader(this.HasTableOfContents().GetContent());
            }

            return this.textReader;
        }

        private void SetTextReader(TextReader value)
        {
            // The previous reader is disposed before it is replaced, so switching fragments or
            // resetting releases it. Passing null just clears it, and the next GetTextReader
            // builds a fresh one.
            if (this.textReader != null)
            {
                this.textReader.Dispose();
            }

            this.textReader = value;
        }

        #endregion

        #region Get package

        /// <summary>
        /// Gets EPUB package by index.
        /// </summary>
        /// <param name="index">The package index.</param>
        /// <returns>
        /// Returns EpubPackage object.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">index is out of range</exception>
        public EpubPackage this[int index]
        {
            get
            {
                // The index is passed to ValidateEpubArchieve as its signature argument, and a
                // failed check throws before any packages are prepared. An index outside the
                // package list then fails at the list lookup.
                ValidateEpubArchieve(index);
                PreparePackages();
                return packages[index];
            }
        }

        #endregion

        #region Reset extractor state

        /// <summary>
        /// Resets the state of the extractor.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Dropping the reader makes the next PrepareLine rebuild it from the table's current
            // content.
            SetTextReader(null);
            if (HasTableOfContents() != null)
            {
                // This is skipped when the packages were never prepared. Otherwise the table goes
                // back to its first fragment and its fragment reader is set again, so reading
                // restarts from the beginning of the book.
                HasTableOfContents().ResetCurrentFragmentIndex();
                HasTableOfContents().SetFragmentReader();
            }
        }

        #endregion

        #region Open container item

        /// <summary>
        /// Opens stream of EPUB container item.
        /// </summary>
        /// <param name="path">The package item path.</param>
        /// <returns>
        /// Returns stream of EPUB container item.
        /// </returns>
        protected Stream OpenContainerItem(string path)
        {
            // The match is case-insensitive and ignores slash direction. For example,
            // "OEBPS/Text/ch1.xhtml" becomes "OEBPS\TEXT\CH1.XHTML" and is compared with each
            // entity's uppercased ToString form. The first entity that matches is opened.
            string pathUpper = path.Replace('/', '\\').ToUpperInvariant();
            foreach (Container.Entity entity in this.container.Entities)
            {
                if (entity.ToString().ToUpperInvariant() == pathUpper)
                {
                    return entity.OpenStream();
                }
            }

            // With no match the caller gets null rather than an exception. ConvertPackages turns a
            // null package stream into an error, and a null control-file stream just means there
            // is no navigation map.
            return null;
        }

        #endregion

        #region Prepare text line

        /// <summary>
        /// Gets one text line from EPUB document.
        /// </summary>
        /// <returns>
        /// Returns the next line from the input stream, or null if all lines have been read.
        /// </returns>
        protected override string PrepareLine()
        {
            string line = null;
            do
            {
                // Gets a line from the current fragment. A null line means the fragment is
                // exhausted, or that there is no reader at all.
                line = GetTextReader() == null ? null : GetTextReader().ReadLine();
                if (line != null)
                {
                    // An empty string is a real blank line and is returned. Only null moves on to
                    // the next fragment.
                    break;
                }
            }
            while (SetFragmentReader());

            // The loop ends when a line is found or when the table reports no further fragment.
            // Empty fragments are skipped because their first ReadLine is already null.
            return line;
        }

        #endregion

        #region Utils functions

        private static Stream GetContainOpfStream(IEnumerable<Container.Entity> entities)
        {
            foreach (Container.Entity entity in entities)
            {
                // The entity name is uppercased and compared with EpubPath.ContainerMetaInf, so
                // the stored constant must be uppercase for a match. A null result makes
                // PreparePackages throw NoPackagesFound.
                if (entity.ToString().ToUpperInvariant() == EpubPath.ContainerMetaInf)
                {
                    return entity.OpenStream();
                }
            }

            return null;
        }

        private static Dictionary<string, string> GetManifest(XmlReader reader, string rootPath)
        {
            Dictionary<string, string> manifest = new Dictionary<string, string>();

            // This is called while positioned on the manifest element at depth 1, so the loop
            // visits only its descendants. It stops on the first node back at depth 1 or less,
            // which is normally the manifest end tag.
            while (reader.Read() && reader.Depth > 1)
            {
                bool elementManifest = string.Compare(
                    reader.LocalName,
                    EpubAttribute.Manifest,
                    true,
                    CultureInfo.CurrentCulture) == 0;
                string mediaType = reader.GetAttribute(EpubAttribute.MediaType);
                bool elementImage = string.Compare(
                    mediaType,
                    EpubAttribute.ImageJpeg,
                    true,
                    CultureInfo.CurrentCulture) == 0;
                // Only element nodes named by EpubAttribute.Manifest are recorded, and items with
                // the JPEG media type are left out. As a result, spine references to those items
                // are later dropped.
                if (reader.NodeType == XmlNodeType.Element && elementManifest && !elementImage)
                {
                    string href = reader.GetAttribute(EpubAttribute.Href);
                    string id = reader.GetAttribute(EpubAttribute.Id);
                    // If an id repeats, the later entry overwrites the earlier one. rootPath is
                    // the directory of the package document, so hrefs become container paths. For
                    // example, "OEBPS/content.opf" with href "text/ch1.xhtml" gives
                    // "OEBPS\text/ch1.xhtml", which OpenContainerItem then normalizes.
                    manifest[id] = Path.Combine(rootPath, href);
                }
            }

            return manifest;
        }

        private static List<string> GetSpine(XmlReader reader, Dictionary<string, string> manifest)
        {
            if (manifest == null)
            {
                // A spine read before any manifest yields an empty list. Its children are then not
                // consumed here but skipped by the caller's loop, since they are deeper than depth
                // 1.
                return new List<string>();
            }

            List<string> spine = new List<string>();
            while (reader.Read() && reader.Depth > 1)
            {
                if (string.Compare(reader.LocalName, EpubAttribute.ItemRef, true, CultureInfo.CurrentCulture) == 0)
                {
                    string idref = reader.GetAttribute(EpubAttribute.IdRef);
                    // An idref with no manifest entry is silently skipped, so the spine keeps
                    // document order but may be shorter than the number of itemref elements. An
                    // idref listed twice appears twice.
                    if (manifest.ContainsKey(idref))
                    {
                        spine.Add(manifest[idref]);
                    }
                }
            }

            return spine;
        }

        private static IList<EpubNavigationPoint> GetNavigationMap(
            XmlReader reader,
            IList<string> spine,
            string rootPath)
        {
            try
            {
                // Skips forward until the node whose Name equals EpubElement.NavigationMap, so the
                // point reader starts on that element and takes its depth as the start depth.
                while (reader.Read() && reader.Name != EpubElement.NavigationMap)
                {
                }

                List<EpubNavigationPoint> navigationMap = EpubTextExtractorBase.GetNavigationPoints(reader, spine, rootPath, null);

                return navigationMap;
            }
            catch (System.Xml.XmlException)
            {
                // A malformed or unexpected control file yields an empty map instead of failing,
                // so the package is still built and its spine text stays readable.
                return new EpubNavigationPoint[0];
            }
            catch (GalnoRasParserException)
            {
                return new EpubNavigationPoint[0];
            }
        }

        private static List<EpubNavigationPoint> GetNavigationPoints(
            XmlReader reader,
            IList<string> spine,
            string rootPath,
            EpubNavigationPoint parent)
        {
            // The reader records the current depth at construction. Every node read while the
            // depth stays at or below that level in the tree belongs to this navigation map.
            var navigationPoints = new NavigationPointReader(reader, spine, rootPath, parent);
            do
            {
                // For each node, id, title, path and depth are gathered in this order. Each reads
                // from the node the shared XmlReader is currently on.
                navigationPoints.GetId();
                navigationPoints.GetTitle();
                navigationPoints.GetPath();
                navigationPoints.GetDepth();
            }
            while (reader.Read() && reader.Depth >= navigationPoints.GetStartDepth());

            return navigationPoints.GetPoints();
        }

        private static string GetPathWithoutFragmentQuery(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            // Cuts the path at the first '#'. For example, "ch1.xhtml#sec2" gives "ch1.xhtml". A
            // path with no '#' is returned unchanged, and so is one starting with '#' (index 0),
            // such as "#top".
            int index = path.IndexOf('#');
            if (index <= 0)
            {
                return path;
            }

            return path.Substring(0, index);
        }

        private void ValidateEpubArchieve(int signature)
        {
            Stream stream = this.GetStream();
            // The check uses the extractor's own input stream together with the given value. On
            // failure the archive is rejected with InvalidEpubArchieve.
            if (!DocumentSettings.IsContainSignature(stream, signature))
            {
                throw new GalnoRasParserException(ExceptionMessages.InvalidEpubArchieve);
            }
        }

        #endregion

        #region Convert packages

        private List<EpubPackage> ConvertPackages(IZipProvider provider, List<string> containEntries)
        {
            string path = default(string);

            List<EpubPackage> instances = new List<EpubPackage>();

            foreach (string entry in containEntries)
            {
                path = entry;
                // Each entry is a package document path taken from a full-path attribute in the
                // container file. A path with no matching entity throws an exception that names
                // the path.
                Stream infoStream = this.OpenContainerItem(path);

                if (infoStream == null)
                {
                    throw new GalnoRasParserException(string.Format(CultureInfo.CurrentCulture, ExceptionMessages.InvalidContainerItemPath, path));
                }
                else
                {
                    using (XmlReader packageReader = XmlReader.Create(infoStream, new XmlReaderSettings() { CloseInput = true }))
                    {
                        Dictionary<string, string> manifest = null;
                        while (packageReader.Read())
                        {
                            // Only direct children of the package root (depth 1) count. The
                            // manifest must come before the spine, otherwise GetSpine receives
                            // null and the package gets an empty spine.
                            if (packageReader.Depth == 1 && string.Compare(
                                packageReader.LocalName,
                                EpubElement.Manifest,
                                true,
                                CultureInfo.CurrentCulture) == 0)
                            {
                                manifest = EpubTextExtractorBase.GetManifest(
                                    packageReader,
                                    System.IO.Path.GetDirectoryName(path));
                            }

                            if (packageReader.Depth == 1 && string.Compare(
                                packageReader.LocalName,
                                EpubElement.Spine,
                                true,
                                CultureInfo.CurrentCulture) == 0)
                            {
                                IList<string> spine = EpubTextExtractorBase.GetSpine(
                                    packageReader,
                                    manifest);

                                IList<EpubNavigationPoint> navigationMap = null;
                                // The navigation control file is looked up in the same directory
                                // as the package document. If it is absent, navigationMap stays
                                // null.
                                Stream navigationStream = this.OpenContainerItem(
                                    System.IO.Path.Combine(
                                    System.IO.Path.GetDirectoryName(path),
                                    EpubPath.NavigationControlFile));
                                if (navigationStream != null)
                                {
                                    // DTD processing is allowed so a DOCTYPE in the control file
                                    // does not stop parsing. The null resolver means external
                                    // resources are not fetched, and entity expansion is capped at
                                    // 10,000,000 characters.
                                    using (XmlReader tocReader = XmlReader.Create(navigationStream, new XmlReaderSettings() { ProhibitDtd = false, XmlResolver = null, MaxCharactersFromEntities = 10000000L, CloseInput = true }))
                                    {
                                        navigationMap = EpubTextExtractorBase.GetNavigationMap(
                                            tocReader,
                                            spine,
                                            System.IO.Path.GetDirectoryName(path));
                                    }
                                }

                                // One package is added per spine element found. A package document
                                // with no spine adds nothing, and one with two spines adds two.
                                // All packages share the same provider.
                                instances.Add(new EpubPackage(
                                        spine,
                                        provider,
                                        navigationMap));
                            }
                        }
                    }
                }
            }
            return instances;
        }

        #endregion

        #region Set fragment reader

        private bool SetFragmentReader()
        {
            // Disposes the finished fragment's reader and asks the table to advance. The next
            // GetTextReader builds a reader for the new current content. A false result ends
            // PrepareLine's loop.
            this.SetTextReader(null);
            return this.HasTableOfContents().SetFragmentReader();
        }

        #endregion

        #region Create reader

        private TextReader CreateTextReader(string path)
        {
            // The conversion is delegated to the subclass. For example, the sealed EPUB extractor
            // parses the item as a plain text document.
            string input = this.ExtractItem(path);
            StringReader reader = new StringReader(input);
            return reader;
        }

        #endregion

        #region prepare packages

        private void PreparePackages()
        {
            // container is set only after work begins and is cleared again on failure, so this
            // early return means a previous call has already prepared everything.
            if (this.container != null)
            {
                return;
            }

            try
            {
                this.container = new ZipContainer(this.GetStream());

                Stream containerInfo = EpubTextExtractorBase.GetContainOpfStream(this.container.Entities);
                if (containerInfo == null)
                {
                    throw new GalnoRasParserException(ExceptionMessages.NoPackagesFound);
                }

                List<string> entries = new List<string>();
                using (XmlReader reader = XmlReader.Create(containerInfo, new XmlReaderSettings() { CloseInput = true }))
                {
                    while (reader.Read())
                    {
                        // Every element named by EpubElement.RootFile contributes its full-path
                        // attribute, in document order. That order becomes the package order, and
                        // a missing attribute adds null.
                        if (reader.NodeType == XmlNodeType.Element && string.Compare(reader.LocalName, EpubElement.RootFile, true, CultureInfo.CurrentCulture) == 0)
                        {
                            entries.Add(reader.GetAttribute(EpubAttribute.FullPath));
                        }
                    }
                }

                packages = this.ConvertPackages(new ZipProvider(this), entries);
                // The table is built from the finished package list and immediately positioned on
                // its first fragment, so the first GetTextReader has content to read.
                this.HasTableOfContents(new EpubTableOfContents(packages));
                this.HasTableOfContents().SetFragmentReader();
            }
            catch (Exception)
            {
                // Clearing container lets a later call retry preparation from scratch instead of
                // treating a half-built state as done. The original exception is rethrown
                // unchanged.
                container = null;
                throw;
            }
        }

        #endregion

        #region Zip provider

        private sealed class ZipProvider : IZipProvider
        {
            /// <summary>
            /// Back reference to the owning extractor. The same provider instance is given to every
            /// package built in one preparation.
            /// </summary>
            private readonly EpubTextExtractorBase extractor;

            public ZipProvider(EpubTextExtractorBase extractor)
            {
                this.extractor = extractor;
            }
        }

        #endregion

        #region Navigation point reader

        private sealed partial class NavigationPointReader
        {
            private readonly XmlReader reader;
            private readonly IList<string> spine;
            private readonly string rootPath;
            private readonly EpubNavigationPoint parent;
            private readonly List<EpubNavigationPoint> navigationPoints;
            /// <summary>
            /// The depth of the node the reader was on at construction. GetStartDepth compares
            /// against this value to tell where the navigation points end.
            /// </summary>
            private readonly int depth;
            private string id;
            private string title;
            private string path;

            public NavigationPointReader(XmlReader reader, IList<string> spine, string rootPath, EpubNavigationPoint parent)
            {
                this.reader = reader;
                this.spine = spine;
                this.rootPath = rootPath;
                this.parent = parent;
                this.depth = reader.Depth;
                this.navigationPoints = new List<EpubNavigationPoint>();
                // The per-point values start as null and are filled by GetId, GetTitle and GetPath
                // as nodes are read.
                this.SetId(null);
                this.SetTitle(null);
                this.SetPath(null);
            }
        }

        #endregion
    }
}
