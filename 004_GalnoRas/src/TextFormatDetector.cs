/*
 * Tests whether text or a stream holds XML or CSS. Text counts as CSS when the normalized,
 * tokenized text parses into a non-empty stylesheet. It counts as XML when an XmlDocument loads it
 * without an XmlException. The stream checks read to the end of the stream, then set the position
 * back to the given value.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

internal static class TextFormatDetector
{
    private static readonly List<SourceFileType> SupportedTypes = new List<SourceFileType>
    {
        SourceFileType.GetXml(),
        SourceFileType.GetCss()
    };

    private static bool IsCss(string text)
    {
        try
        {
            // Any exception thrown during parsing counts as not CSS.
            return !CollectionExtensions.IsNullOrEmpty<ISectionsHolder>(
                CssTreeBuilder.ParseStylesheet(SelectorTokenizer.Tokenize(TextNormalizer.NormalizeText(text))));
        }
        catch
        {
            return false;
        }
    }

    private static bool IsCss(Stream stream, long position, Encoding encoding)
    {
        string text = new StreamReader(stream, encoding).ReadToEnd();
        stream.Position = position;
        return IsCss(text);
    }

    private static bool IsXml(string text)
    {
        using (var reader = new StringReader(text))
        {
            return IsXml((TextReader)reader);
        }
    }

    private static bool IsXml(Stream stream, long position)
    {
        bool result = IsXml((TextReader)new StreamReader(stream));
        stream.Position = position;
        return result;
    }

    private static bool IsXml(TextReader reader)
    {
        var settings = new XmlReaderSettings();
        // With no resolver, external entities and DTDs are not fetched, while inline DTDs are
        // still parsed.
        settings.XmlResolver = null;
        settings.DtdProcessing = DtdProcessing.Parse;
        using (XmlReader xmlReader = XmlReader.Create(reader, settings))
        {
            try
            {
                // Only an XmlException yields false; other exceptions from loading propagate to
                // the caller.
                new XmlDocument().Load(xmlReader);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
