/*
 * Builds a Type 1 font program from a stream source, taking the font name from the first match of
 * a regular expression over the stream's bytes read as ASCII. Create runs the prelude step, which
 * does nothing, and then ReadFont. FormatError passes through unchanged, while any other exception
 * is wrapped in MetadataException.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class Type1FontLoader : IModelFactory
{
    private StreamSourceBase source;

    private FontProgram fontProgram;

    private static readonly Regex Regex = new Regex(ResourceStrings2.GetString(-923706680), RegexOptions.Compiled);

    public FontProgram Create(StreamSourceBase source)
    {
        try
        {
            this.source = source;
            ReadPrelude();
            ReadFont();
            return this.fontProgram;
        }
        catch (FormatError)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new MetadataException(ResourceStrings2.GetString(-923718233), ex);
        }
    }

    private void ReadPrelude()
    {
    }

    /// <summary>
    /// Reads the font name from the source stream and creates the font program.
    /// </summary>
    private void ReadFont()
    {
        byte[] bytesFromStream;
        Stream fontStream = source.OpenStream();
        string fontName = string.Empty;

        try
        {
            // reset the stream to the beginning
            fontStream.Position = 0;

            // Read may return fewer bytes than asked, so the loop continues until the buffer is
            // full or the stream ends, and only the bytes actually read are decoded.
            bytesFromStream = new byte[(int)fontStream.Length];

            int total = 0;
            while (total < bytesFromStream.Length)
            {
                int read = fontStream.Read(bytesFromStream, total, bytesFromStream.Length - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }
            string extractedString = Encoding.ASCII.GetString(bytesFromStream, 0, total);

            var matches = Regex.Matches(extractedString);
            if (matches.Count > 0)
            {
                // With no match the name stays empty, and it serves as both names of the program.
                fontName = matches[0].Groups[ResourceStrings2.GetString(-923301175)].Value;
            }

            this.fontProgram = new FontProgram(fontName, fontName, FontFileType.Type1, new CaseInsensitiveKey(source));
        }
        finally
        {
            // The stream is closed only when the source asks for it.
            if (source != null && source.ShouldCloseStream())
            {
                fontStream.Close();
            }
        }
    }
}
