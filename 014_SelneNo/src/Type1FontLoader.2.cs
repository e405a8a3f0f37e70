/*
 * Builds a FontDescriptor2 for a Type 1 font by reading the whole stream as ASCII text and taking
 * the font name from the first match of a compiled regular expression. Convert lets
 * ProcessingException3 through unchanged and wraps any other failure in StreamException.
 */
using System;
using System.IO;

internal sealed class Type1FontLoader : IConverter
{
    private StreamSource2 source;
    private FontDescriptor2 descriptor;

    private static System.Text.RegularExpressions.Regex s_nameRegExp = new System.Text.RegularExpressions.Regex(
        StringTable.GetString(1522877547), System.Text.RegularExpressions.RegexOptions.Compiled);

    public FontDescriptor2 Convert(StreamSource2 streamSource)
    {
        try
        {
            this.source = streamSource;

            Prepare();
            ReadDescriptor();

            return this.descriptor;
        }
        catch (ProcessingException3)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new StreamException(StringTable.GetString(1523046877), ex);
        }
    }

    private void Prepare()
    {
    }

    private void ReadDescriptor()
    {
        var fontName = string.Empty;
        Stream stream = this.source.OpenStream();
        try
        {
            stream.Position = 0;
            // Reads until the array is full or Read returns nothing, since a single Read may
            // return fewer bytes than requested.
            var inputBytes = new byte[(int)stream.Length];
            int total = 0;
            while (total < inputBytes.Length)
            {
                int read = stream.Read(inputBytes, total, inputBytes.Length - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }

            System.Text.RegularExpressions.MatchCollection matches;
            // Decodes only the bytes actually read. With no match the name stays empty and is
            // still used for both names.
            string input = System.Text.Encoding.ASCII.GetString(inputBytes, 0, total);
            matches = s_nameRegExp.Matches(input);
            if (matches.Count > 0)
            {
                fontName = matches[0].Groups[StringTable.GetString(1523034400)].Value;
            }

            this.descriptor = new FontDescriptor2(fontName, fontName, FontFormat.Type1, new FontSource(this.source));
        }
        finally
        {
            // The stream is closed only when the source's wiw returns true.
            if (this.source != null && this.source.wiw())
            {
                stream.Close();
            }
        }
    }
}
