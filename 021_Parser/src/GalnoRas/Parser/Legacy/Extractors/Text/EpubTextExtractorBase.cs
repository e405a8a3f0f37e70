/*
 * Reads an EPUB zip container lazily and serves the text of every spine item as one stream of
 * lines. On first need CreateContext opens the zip, collects rootfile paths from the container
 * entity, and parses each OPF package's manifest and spine into EpubPackage objects. It also
 * parses an optional table of contents, then builds a Snapshot cursor over the packages.
 * PrepareLine reads the current item through a StringReader built from the subclass's ExtractItem,
 * and advances the cursor whenever an item runs out. The container, reader and snapshot are shared
 * state: Reset disposes the reader and rewinds the cursor, while a built container is kept for the
 * extractor's life.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

using GalnoRas.Parser.Licensing;
using GalnoRas.Parser.Legacy.Containers;
using GalnoRas.Parser.Diagnostics;
using GalnoRas.Parser.AutoDetect;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// The base class for epub-based extractor.
    /// </summary>
    [Obsolete( "This class is obsolete and will be available till January 2020 (v20.1)" )]
    public abstract partial class EpubTextExtractorBase : TextExtractor
    {
        /// <summary>
        /// Reader over the text of the current spine item; null until GetReader builds it, and
        /// cleared whenever the cursor moves or Reset runs.
        /// </summary>
        private TextReader reader;
        /// <summary>
        /// Opened zip container; it also marks that CreateContext has finished, because a failed
        /// build sets it back to null.
        /// </summary>
        private ZipContainer container;
        /// <summary>
        /// Packages parsed from the OPF files; filled by CreateContext and read through Count and
        /// the indexer.
        /// </summary>
        private List<EpubPackage> packages;
        /// <summary>
        /// Cursor over the packages' items; CreateContext and Reset both step it once after
        /// creating or rewinding it, so reading starts on an item.
        /// </summary>
        private Snapshot snapshot;

        /// <summary>
        /// Extracts from item.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// The text.
        /// </returns>
        protected abstract string ExtractItem(string path);

        /// <summary>
        /// Initializes a new instance of the <see cref="EpubTextExtractorBase" /> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        protected EpubTextExtractorBase(Stream stream)
            : base(stream, null)
        {
            // The page-number limit takes the page-line-number limit's value, so the indexer's
            // Validate check follows that value.
            GetFeatureLimits()[Constants.PageNumberKey] = GetFeatureLimits()[Constants.PageLineNumberKey];
            reader = null;
            container = null;
            packages = null;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public int Count
        {
            get
            {
                // Builds the container and packages on first use, so Count can throw any parsing
                // error that CreateContext raises.
                CreateContext();
                return packages.Count;
            }
        }

        private Snapshot GetSnapshot()
        {
            return snapshot;
        }

        private void SetSnapshot( Snapshot value )
        {
            snapshot = value;
        }

        /// <summary>
        /// Builds a reader for the snapshot's current path only when none is open; MoveToNext and
        /// Reset clear it, so the next call moves on to the new item.
        /// </summary>
        private TextReader GetReader()
        {
            CreateContext();

            if (reader == null)
                reader = CreateReader( GetSnapshot().GetCurrentPath() );

            return reader;
        }

        /// <summary>
        /// Disposes the previous reader before replacing it, so passing null both closes and clears
        /// the current item.
        /// </summary>
        private void SetReader( TextReader value )
        {
            if (reader != null)
                reader.Dispose();

            reader = value;
        }

        /// <summary>
        /// Gets the <see cref="EpubPackage" /> at the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="EpubPackage" />.
        /// </value>
        /// <param name="index">The index.</param>
        public EpubPackage this[int index]
        {
            get
            {
                // The license checks run before the context is built, so an index the license
                // refuses fails without opening the container; an index past the list end throws
                // from the List after parsing.
                GetFeatureLimits().Validate( Constants.PageNumberKey, 1 );
                ValidatePackageIndex( index );
                CreateContext();
                return packages[index];
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Dropping the reader makes the next GetReader call start again from the cursor's
            // current item.
            SetReader( null );

            // The snapshot is null until the context is built, so a Reset before any read only
            // clears state; otherwise it rewinds and steps once, as CreateContext does, so reading
            // restarts at the first item.
            if (GetSnapshot() != null)
            {
                GetSnapshot().Rewind();
                GetSnapshot().Next();
            }
        }

        /// <summary>
        /// Opens the container item.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// The stream.
        /// </returns>
        protected Stream OpenContainerItem(string path)
        {
            // Names are matched case-insensitively with backslash separators:
            // "OEBPS/Text/ch1.xhtml" becomes OEBPS\TEXT\CH1.XHTML and matches an entity whose
            // upper-cased name is the same. The container must already exist, and a path matching
            // no entity yields null.
            string itemName = path.Replace( '/', '\\' ).ToUpperInvariant();

            foreach (Container.Entity entity in container.Entities)
            {
                if (entity.ToString().ToUpperInvariant() == itemName)
                    return entity.OpenStream();
            }

            return null;
        }

        /// <summary>
        /// Extracts and handles the specified line of the textual content of the document.
        /// </summary>
        /// <returns>The extracted line of the document content.</returns>
        protected override string PrepareLine()
        {
            string line = null;

            // When the current item is exhausted, ReadLine returns null and MoveToNext closes the
            // reader and steps the cursor. Empty items are skipped, and null comes back only after
            // the last item. An empty line is non-null and is returned as is.
            do
            {
                line = GetReader() == null ? null : GetReader().ReadLine();
            } while (line == null && MoveToNext());

            return line;

        }

        /// <summary>
        /// The upper-cased entity name is compared to Constants.ContainerXmlEntityName, so that
        /// constant has to be upper-case to match; the first match's stream is returned, or null if
        /// none.
        /// </summary>
        private static Stream FindEntity(IEnumerable<Container.Entity> entities)
        {
            foreach (Container.Entity entity in entities)
            {
                if (entity.ToString().ToUpperInvariant() == Constants.ContainerXmlEntityName)
                    return entity.OpenStream();
            }

            return null;
        }

        /// <summary>
        /// Called with the reader on a depth-1 manifest element; it reads the manifest's
        /// descendants and stops at the first node back at depth 1 or less. An item is kept only
        /// when its own Constants.XmlnsAttribute attribute matches Constants.XmlnsOpfValue,
        /// ignoring case. Its href is joined to the OPF folder by Path.Combine, and a repeated id
        /// keeps the last href.
        /// </summary>
        private static Dictionary<string, string> ParseItems(XmlReader reader, string folder)
        {
            Dictionary<string, string> items = new Dictionary<string, string>();

            while (reader.Read() && reader.Depth > 1)
            {
                bool itemTag = string.Compare( reader.LocalName, Constants.ItemTag, true, CultureInfo.CurrentCulture ) == 0;
                bool openTag = string.Compare( reader.GetAttribute( Constants.XmlnsAttribute ), Constants.XmlnsOpfValue, true, CultureInfo.CurrentCulture ) == 0;

                if (itemTag && openTag)
                {
                    string href = reader.GetAttribute( Constants.HrefAttribute );
                    items[reader.GetAttribute( Constants.IdAttribute )] = Path.Combine( folder, href );
                }
            }

            return items;
        }

        /// <summary>
        /// Returns an empty list when no manifest was read before the spine; otherwise keeps
        /// itemref order, mapping each idref to its manifest path and dropping idrefs not in the
        /// manifest.
        /// </summary>
        private static List<string> ParseSpine(XmlReader reader, Dictionary<string, string> items)
        {
            if (items == null)
                return new List<string>();

            List<string> result = new List<string>();

            while (reader.Read() && reader.Depth > 1)
            {
                if (string.Compare( reader.LocalName, Constants.ItemRefTag, true, CultureInfo.CurrentCulture ) == 0)
                {
                    string itemId = reader.GetAttribute( Constants.IdrefAttribute );

                    if (items.ContainsKey( itemId ))
                        result.Add( items[itemId] );
                }
            }

            return result;
        }

        /// <summary>
        /// Skips forward to the first node named "head", prefix included, and parses blocks from
        /// there. An XML or parser error anywhere in the table of contents yields an empty block
        /// list instead of failing the package.
        /// </summary>
        private static IList<EpubTextBlock> ParseDocumentBlocks(XmlReader reader, IList<string> spine, string opfFilePath)
        {
            try
            {
                while (reader.Read() && reader.Name != "head");
                return ParseDocumentBlocks( reader, spine, opfFilePath, null );
            }
            catch (XmlException)
            {
                return new EpubTextBlock[0];
            }
            catch (GalnoRasParserException)
            {
                return new EpubTextBlock[0];
            }
        }

        /// <summary>
        /// The starting depth is captured before the loop. Each node gets the four steps in this
        /// fixed order, and the loop ends at end of input or at the first node shallower than that
        /// depth.
        /// </summary>
        private static List<EpubTextBlock> ParseDocumentBlocks(XmlReader reader, IList<string> spine, string opfFilePath, EpubTextBlock parent)
        {
            ParseDocumentBlocksOperatorContext parseOperator = new ParseDocumentBlocksOperatorContext( reader, spine, opfFilePath, parent );

            do
            {
                parseOperator.ReadFilePath();
                parseOperator.ReadFileContent();
                parseOperator.ReadBlock();
                parseOperator.CreateChildBlock();
            } while (reader.Read() && reader.Depth >= parseOperator.GetOriginalDepth());

            return parseOperator.GetBlocks();
        }

        /// <summary>
        /// Drops a fragment: "ch1.xhtml#p3" gives "ch1.xhtml". Null or empty gives an empty string,
        /// and a '#' at index 0, as in "#top", leaves the value unchanged.
        /// </summary>
        private static string GetFilePath(string filePath)
        {
            if (string.IsNullOrEmpty( filePath ))
                return string.Empty;

            int pathEndPos = filePath.IndexOf( '#' );
            if (pathEndPos <= 0)
                return filePath;

            return filePath.Substring( 0, pathEndPos );
        }

        private void ValidatePackageIndex(int packageIndex)
        {
            // Checks the index only against the license rules for the source stream, throwing
            // GalnoRasParserException when refused; the list range is not checked here.
            Stream stream = GetStream();

            if (!TrialLicenseRestrictions.ValidatePackage( stream, packageIndex ))
                throw new GalnoRasParserException( "Invalid package." );
        }

        /// <summary>
        /// Parses each rootfile's OPF in turn and throws if one is missing from the container.
        /// result is replaced on every pass, so the last rootfile's packages are returned, and an
        /// empty path list returns null.
        /// </summary>
        private List<EpubPackage> ParsePackages(EpubItemParser method, List<string> opfFilePath)
        {
            List<EpubPackage> result = null;

            foreach (string packageFilePath in opfFilePath)
            {
                Stream entity = OpenContainerItem( packageFilePath );

                if (entity == null)
                    throw new GalnoRasParserException( string.Format( CultureInfo.CurrentCulture, "OPF package definition file ({0}) cannot be found.", packageFilePath ) );

                // CloseInput makes disposing the reader close the entity stream too.
                using (XmlReader reader = XmlReader.Create( entity, new XmlReaderSettings() { CloseInput = true } ))
                {
                    result = ParsePackages( method, packageFilePath, reader );
                }
            }

            return result;
        }

        /// <summary>
        /// Acts only on depth-1 manifest and spine elements, and the manifest must come first,
        /// since a spine read while items is null gets an empty list. Each spine becomes one
        /// EpubPackage. It gets blocks when a Constants.TocEntityName entity sits beside the OPF,
        /// and null blocks when none does.
        /// </summary>
        private List<EpubPackage> ParsePackages(EpubItemParser method, string packagefilePath, XmlReader readerPackage)
        {
            Stream stream;
            XmlReaderSettings readerSettings;
            XmlReader readerBlocks;
            List<EpubPackage> packages = new List<EpubPackage>();
            Dictionary<string, string> items = null;

            while (readerPackage.Read())
            {
                if (readerPackage.Depth == 1 && string.Compare( readerPackage.LocalName, Constants.ManifestTag, true, CultureInfo.CurrentCulture ) == 0)
                    items = EpubTextExtractorBase.ParseItems( readerPackage, Path.GetDirectoryName( packagefilePath ) );

                if (readerPackage.Depth == 1 && string.Compare( readerPackage.LocalName, Constants.SpineTag, true, CultureInfo.CurrentCulture ) == 0)
                {
                    IList<string> spine = EpubTextExtractorBase.ParseSpine( readerPackage, items );

                    IList<EpubTextBlock> blocks = null;

                    stream = OpenContainerItem( Path.Combine( Path.GetDirectoryName( packagefilePath ), Constants.TocEntityName ) );

                    if (stream != null)
                    {
                        stream.Position = 0;

                        // DTDs are allowed here, but a null XmlResolver means no external resource
                        // is loaded, and entity expansion is capped at ten million characters.
                        readerSettings = new XmlReaderSettings() { ProhibitDtd = false, XmlResolver = null, MaxCharactersFromEntities = 10000000, CloseInput = true };

                        readerBlocks = XmlReader.Create( stream, readerSettings );

                        try
                        {
                            blocks = EpubTextExtractorBase.ParseDocumentBlocks( readerBlocks, spine, Path.GetDirectoryName( packagefilePath ) );
                        }
                        finally
                        {
                            if (readerBlocks != null)
                                readerBlocks.Dispose();
                        }

                    }

                    packages.Add( new EpubPackage( spine, method, blocks ) );
                }
            }

            return packages;
        }

        /// <summary>
        /// Closing the reader first makes GetReader build a new one for the item the cursor now
        /// points at; the cursor's result tells PrepareLine whether to keep reading.
        /// </summary>
        private bool MoveToNext()
        {
            SetReader( null );
            return GetSnapshot().Next();
        }

        /// <summary>
        /// The whole item is converted to text by the subclass's ExtractItem before any line is
        /// returned.
        /// </summary>
        private TextReader CreateReader(string path)
        {
            return new StringReader( ExtractItem( path ) );
        }

        private void CreateContext()
        {
            // Runs once: a non-null container means the packages and snapshot are already built.
            if (container != null)
                return;

            try
            {
                container = new ZipContainer( this.GetStream() );

                Stream stream = EpubTextExtractorBase.FindEntity( container.Entities );

                if (stream == null)
                    throw new GalnoRasParserException( "OPC container does not contain an epub content." );

                List<string> opfFilePath = new List<string>();

                XmlReader reader = XmlReader.Create( stream, new XmlReaderSettings() { CloseInput = true } );

                try
                {
                    // Collects every element with the rootfile local name, in document order,
                    // taking its full-path attribute; each becomes one OPF to parse.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && string.Compare( reader.LocalName, Constants.RootfileTag, true, CultureInfo.CurrentCulture ) == 0)
                            opfFilePath.Add( reader.GetAttribute( Constants.FullPathAttribute ) );
                    }
                }
                finally
                {
                    if (reader != null)
                        reader.Dispose();
                }

                packages = ParsePackages( new ExtractorItemParser( this ), opfFilePath );

                SetSnapshot( new Snapshot( packages ) );
                GetSnapshot().Next();
            }
            catch (Exception)
            {
                // Clearing the container lets a later call retry from scratch; the exception is
                // rethrown unchanged.
                container = null;
                throw;
            }
        }

        /// <summary>
        /// Keeps a reference to the owning extractor; every EpubPackage built by CreateContext
        /// receives this object as its EpubItemParser.
        /// </summary>
        private sealed class ExtractorItemParser : EpubItemParser
        {
            private readonly EpubTextExtractorBase extractor;

            public ExtractorItemParser(EpubTextExtractorBase extractor)
            {
                this.extractor = extractor;
            }
        }

        private sealed partial class ParseDocumentBlocksOperatorContext
        {
            private readonly XmlReader reader;
            private readonly IList<string> spine;
            private readonly string opfFilePath;
            private readonly EpubTextBlock parent;
            /// <summary>
            /// Blocks gathered at this level, returned by GetBlocks.
            /// </summary>
            private readonly List<EpubTextBlock> blocks;
            /// <summary>
            /// Reader depth when the context is created, before any Read; ParseDocumentBlocks stops
            /// at the first node shallower than this.
            /// </summary>
            private readonly int originalDepth;
            private string currentFilePath;
            private string currentFileContent;
            private string currentContent;

            public ParseDocumentBlocksOperatorContext(XmlReader reader, IList<string> spine, string opfFilePath, EpubTextBlock parent)
            {
                this.reader = reader;
                this.spine = spine;
                this.opfFilePath = opfFilePath;
                this.parent = parent;
                this.originalDepth = reader.Depth;
                this.blocks = new List<EpubTextBlock>();
                this.SetCurrentFilePath(null);
                this.SetCurrentFileContent(null);
                this.SetCurrentContent(null);
            }
        }
    }
}
