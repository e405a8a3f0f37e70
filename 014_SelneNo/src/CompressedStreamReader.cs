    /*
     * Parses a font descriptor's first segment into a CodeSource. Parse sets up the source and
     * resets tableOffset, then DecodeSource runs FontFileLoader3 over an offset reader and records
     * how many bytes it consumed. Parse maps failures to FormatSpecificException.
     */
    using System;
    using System.IO;

    /// <summary>
    /// Reads a code source from the first segment of a font descriptor.
    /// </summary>
internal sealed class CompressedStreamReader : FontProgram
{
    private CodeSource _image;

    private FontSource _stream;

    /// <summary>Parses the code source of the descriptor.</summary>
    /// <param name="reader">The descriptor to read.</param>
    /// <returns>The parsed code source.</returns>
    public override DocumentBase Parse(FontDescriptor2 reader)
    {
        try
        {
            this._stream = reader.GetSegments()[0];
            this._image = new CodeSource(reader);
            tableOffset = 0L;
            DecodeSource();
        }
        catch (EndOfStreamException e)
        {
            // Under the AllowCorrupted locale a truncated stream is tolerated, and whatever _image
            // holds is returned.
            if (LocalizationHub.Current().GetLocale() != LocalizationHub.Locale.AllowCorrupted)
            {
                throw new FormatSpecificException(StringTable.GetString(1523046877), e);
            }
        }
        catch (ProcessingException3)
        {
            // ProcessingException3 passes through unwrapped; this clause must stay ahead of the
            // general Exception clause.
            throw;
        }
        catch (Exception e)
        {
            throw new FormatSpecificException(StringTable.GetString(1523046877), e);
        }

        return _image;
    }

    void DecodeSource()
    {
        var streamReader = new OffsetStreamReader(this._stream.GetSource(), this._stream.GetSource().wix());

        try
        {
            var startPosition = streamReader.GetPosition();
            var loader = new FontFileLoader3(streamReader, this._image);

            // The loader's result replaces the CodeSource created in Parse.
            _image = loader.LoadFont();
            // tableOffset becomes the distance the reader moved during the load.
            tableOffset = streamReader.GetPosition() - startPosition;
        }
        finally
        {
            ((IDisposable)streamReader).Dispose();
        }
    }
}
