/*
 * Exposes a whole document as one text reader: each page request loads the source through
 * ZenbeMex's PlainTextDocument with a Mobi or Azw3 load format, normalizes line endings, and maps
 * loader failures to parser exceptions.
 */
using System;
using System.IO;
using GalnoRas.Parser.Exceptions;
using ZenbeMex;
using ZenbeMex.Loading;

/// <summary>
/// Reads a whole e-book file through ZenbeMex as plain text, Mobi or Azw3 by the flag.
/// </summary>
internal sealed class WordTextExtractor : DocumentBase
{
    private readonly bool isMobi;
    
    public WordTextExtractor(SourceInfo source, ConversionContext context, bool isMobi) : base(source,context)
    {
        this.isMobi=isMobi;
    }
    /// <summary>
    /// Exact, case-sensitive match on rtf, fodt and txt, written without a leading dot.
    /// </summary>
    public override bool IsValid(string extension)
    {
        if(extension=="rtf"||extension=="fodt"||extension=="txt")
            return true;
        return false;
    }
    /// <summary>
    /// Ignores the page index and options, so every call reloads the source and returns the full
    /// text.
    /// </summary>
    public override TextReader GetPageReader(int? pageIndex, FlagsState options)
    {
        var text=ReadText();
        return new StringReader(text);
    }
    private string ReadText()
    {
        try
        {
            var options=new LoadOptions(isMobi?LoadFormat.Mobi:LoadFormat.Azw3, null, null);
            
            Singleton<ServiceKey>.GetInstance().ApplyTo<LoadOptions>(options, true, string.Empty);

            var document=new PlainTextDocument(StreamHelpers.NormalizeStream(GetSource().OpenStream()),options);
            // The triple sequence must be replaced first; otherwise a\r\r\nb would keep a stray \r
            // before its newline.
            return document.Text.Replace("\r\r\n",Environment.NewLine).Replace("\r\n", Environment.NewLine);
        }
        catch(UnsupportedFileFormatException)
        {
            throw new UnsupportedDocumentFormatException();
        }
        catch(FileCorruptedException ex)
        {
            throw new GalnoRasParserException(ex.Message);
        }
    }
}
