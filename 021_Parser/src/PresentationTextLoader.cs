using System.Collections.Generic;
using System.IO;

using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;

internal sealed class PresentationTextLoader : TextLines
{
    public PresentationTextLoader(Stream stream, LoadOptions options)
    {
        IList<string> comments = null;

        // Rewinds the stream so loading always starts from its beginning, even if it was read
        // before.
        stream.Position = 0;

        try
        {
            var texts = PresentationLoader.ExtractSlideTexts(stream, options);

            comments = texts;
            Initialize(comments);
        }
        catch (Aspose.Slides.InvalidPasswordException)
        {
            throw new InvalidPasswordException();
        }
        catch (Aspose.Slides.PptUnsupportedFormatException)
        {
            throw new UnsupportedDocumentFormatException();
        }
        catch (Aspose.Slides.PptxUnsupportedFormatException)
        {
            throw new UnsupportedDocumentFormatException();
        }
        catch (Aspose.Slides.OOXMLException e)
        {
            throw new GalnoRasParserException(e.Message);
        }
        catch (Aspose.Slides.PptException e)
        {
            throw new GalnoRasParserException(e.Message);
        }
        catch (System.NotImplementedException)
        {
            Initialize(new string[0]);
        }
    }

}
