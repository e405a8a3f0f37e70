/*
 * Reads font data from the first source of an image source into a CffFont and returns it as the
 * layer. Parse sets the source, font and offset before calling ReadFont. ReadFont wraps the source
 * stream at its current offset, lets ImageDataReader2 read the document into the font, and stores
 * in offset the number of bytes consumed.
 */
using System;
using System.IO;

internal sealed class LayerDataReader : FontProgram {
    private CffFont font;
    private FontDataSource source;

    public LayerDataReader()
    {
    }

    public override LayerBase Parse(ImageSource imageSource)
    {
        try
        {
            this.source = imageSource.GetSources()[0];
            this.font = new CffFont(imageSource);
            this.offset = 0L;
            this.ReadFont();
        }
        catch (EndOfStreamException exception)
        {
            // A truncated stream is tolerated only in Tolerant error mode, and Parse then returns
            // the font object created before the failed read. In any other mode the error becomes
            // a ParseException.
            if (GlyphNameRegistry.GetInstance().GetErrorMode() != GlyphNameRegistry.ErrorMode.Tolerant)
            {
                throw new ParseException(StringTable.DecodeString(2109496482), exception);
            }
        }
        catch (ExceptionBase2)
        {
            // ExceptionBase2 errors keep their own type; every other exception is wrapped in
            // ParseException.
            throw;
        }
        catch (Exception exception3)
        {
            throw new ParseException(StringTable.DecodeString(2109496482), exception3);
        }
        return this.font;
    }

    private void ReadFont()
    {
        OffsetStreamReader buffStream = new OffsetStreamReader(this.source.GetStream(), this.source.GetStream().GetOffset());
        try
        {
            long position = buffStream.GetPosition();
            ImageDataReader2 reader = new ImageDataReader2(buffStream, this.font);
            this.font = reader.ReadDocument();
            this.offset = buffStream.GetPosition() - position;
        }
        finally
        {
            ((IDisposable) buffStream).Dispose();
        }
    }
}
