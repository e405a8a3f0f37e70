/*
 * Loads a presentation's slide texts from a stream into the page sequence, turning Aspose.Slides
 * load failures into this parser's own exception types.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PresentationTextReader : PageSequence
{

    public PresentationTextReader ( System.IO.Stream document,
                         GalnoRas.Parser.Options.LoadOptions loadOptions ):base(  )
    {
        // Rewinds first, so reading starts at the beginning even if the stream was read before;
        // the stream must support seeking.
        document.Position = 0;

        try
        {
            System.Collections.Generic.IList<string> availableSheets = PresentationFactory2.GetSlideTexts ( document, loadOptions );

            SetItems ( availableSheets );
        }
        catch (Aspose.Slides.InvalidPasswordException)
        {
            // Password failures surface without the original message.
            throw new GalnoRas.Parser.Exceptions.InvalidPasswordException ( );
        }
        catch (Aspose.Slides.PptUnsupportedFormatException)
        {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException ( );
        }
        catch (Aspose.Slides.PptxUnsupportedFormatException)
        {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException ( );
        }
        catch (Aspose.Slides.OOXMLException exception)
        {
            // OOXML and general PPT errors keep only their message text.
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException ( exception.Message );
        }
        catch (Aspose.Slides.PptException exception)
        {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException ( exception.Message );
        }
        catch (System.NotImplementedException)
        {
            // A NotImplementedException during extraction is not treated as an error: the reader
            // is left with no pages.
            SetItems ( new string[] { } );
        }
    }
}
