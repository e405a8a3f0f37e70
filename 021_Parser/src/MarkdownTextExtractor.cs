using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Html.Toolkit.Markdown.Syntax;
using Aspose.Html.Toolkit.Markdown.Syntax.Parser;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Represents a Markdown text extractor.
/// </summary>
internal sealed partial class MarkdownTextExtractor : DocumentBase
{
    #region <<Methods>>

    /// <summary>
    /// Determines whether the file has the specified file type.
    /// </summary>
    /// <param name="fileType">Type of the file.</param>
    /// <returns>True if the file has the specified file type.</returns>
    public override bool IsValid(string fileType)
    {
        // The file type is compared as an exact, case-sensitive string against four accepted
        // values.
        return fileType == ResourceStrings.GetString(844097990)
               || fileType == ResourceStrings.GetString(844098618)
               || fileType == ResourceStrings.GetString(844098601)
               || fileType == ResourceStrings.GetString(844098777);
    }

    /// <summary>
    /// Gets the content text reader.
    /// </summary>
    /// <param name="pageIndex">The page index.</param>
    /// <param name="options">The options.</param>
    public override TextReader GetPageReader(int? pageIndex, FlagsState options)
    {
        // The whole source is read into memory and converted in one pass, so pageIndex and options
        // do not affect the result.
        using (TextReader sourceReader = base.GetContent())
        {
            using (XmlTextContentReader quavalior = new XmlTextContentReader(DocumentUtilities.ToStringStream(sourceReader.ReadToEnd()), true))
            {
                return new StringReader(quavalior.ReadToEnd());
            }
        }
    }

    /// <summary>
    /// Opens the Markdown file.
    /// </summary>
    protected override ArchiveEntryBase GetEncoding()
    {
        return new MarkdownTokenReader(GetSource().Stream);
    }

    #endregion

    #region <<Nested Types>>

    /// <summary>
    /// Represents a formatted text collector.
    /// </summary>
    private sealed partial class MarkdownElementCollector
    {
        #region Fields

        /// <summary>
        /// The collection.
        /// </summary>
        private readonly IList<MetadataGroup> _collection;

        #endregion

        #region <<Constructors>>

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkdownElementCollector" /> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public MarkdownElementCollector(IList<MetadataGroup> collection)
        {
            // The collector appends into the caller's list rather than a copy of it.
            _collection = collection;
        }

        #endregion
    }

    /// <summary>
    /// Represents a Markdown file walker.
    /// </summary>
    private sealed partial class MarkdownTokenReader : ArchiveEntryBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// The parser.
        /// </summary>
        private readonly MarkdownParser _parser;

        /// <summary>
        /// The syntax tree.
        /// </summary>
        private readonly MarkdownSyntaxTree _syntaxTree;

        /// <summary>
        /// The tokens.
        /// </summary>
        private readonly List<MetadataGroup> _tokens;

        /// <summary>
        /// The token index.
        /// </summary>
        private int _tokenIndex;
        #endregion

        #region <<Constructors>>

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkdownTokenReader"/> class.
        /// </summary>
        /// <param name="contentStream">The content stream.</param>
        public MarkdownTokenReader(Stream contentStream)
        {
            _parser = new MarkdownParser();
            // The parser is configured before Parse is called, so this call must stay ahead of
            // line 378.
            TypeLocator.SendPayload(_parser, true, string.Empty);
            _syntaxTree = _parser.Parse(contentStream);

            _tokens = new List<MetadataGroup>();
            // The two outer start tokens wrap the collected elements and are closed in reverse
            // order at lines 385 and 386, so the tokens stay balanced even when the document is
            // empty.
            _tokens.Add(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844076642)));
            _tokens.Add(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075171)));
            MarkdownElementCollector collector = new MarkdownElementCollector(_tokens);
            collector.CollectTokens(_syntaxTree);
            _tokens.Add(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075171)));
            _tokens.Add(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844076642)));

            // The index starts at -1, so the first advance lands on token 0.
            _tokenIndex = -1;
        }

        #endregion

        #region <<Methods>>

        /// <summary>
        /// Releases the resources.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }

    #endregion
}
