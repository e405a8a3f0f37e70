/*
 * A document parser that reports support for Text, Search and Highlight and returns the whole
 * document's text, ignoring pageIndex and options. The text comes from loading the document stream
 * as EPUB or MOBI, depending on the constructor flag. The load options are registered on a shared
 * singleton before loading. Vertical-tab and form-feed characters are replaced with newlines. The
 * library's format and corruption exceptions are translated into the parser's own exception types.
 */
using ZenbeMex;
using ZenbeMex.Loading;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System;
using System.IO;

internal sealed class WordTextExtractor : DocumentParserBase
{
    private readonly bool isEpub;

    public WordTextExtractor(ParserInput input, ParserContext context, bool isEpub)
        : base(input, context)
    {
        this.isEpub = isEpub;
    }

    /// <summary>
    /// The match is exact and case-sensitive. Any other name, including null, returns false.
    /// </summary>
    public override bool SupportsFeature(string operationName)
    {
        switch (operationName)
        {
            case "Text":
            case "Search":
            case "Highlight":
                return true;
        }

        return false;
    }

    public override TextReader GetText(int? pageIndex, TextOptions options)
    {
        return new StringReader(GetText());
    }

    private string GetText()
    {
        try
        {
            LoadOptions loadOptions = new LoadOptions(this.isEpub ? LoadFormat.Epub : LoadFormat.Mobi, null, null);
            LazySingleton<RegistryKey>.GetInstance().Register<LoadOptions>(loadOptions, true, "");
            return new PlainTextDocument(PassThroughStreams.ReturnStream(GetDocument().OpenStream()), loadOptions).Text
                .Replace("\u000b", Environment.NewLine)
                .Replace("\f", Environment.NewLine);
        }
        catch (UnsupportedFileFormatException)
        {
            // The library exception's message is not carried over; only the type signals the
            // unsupported format.
            throw new UnsupportedDocumentFormatException();
        }
        catch (FileCorruptedException e)
        {
            throw new GalnoRasParserException(e.Message);
        }
    }
}
