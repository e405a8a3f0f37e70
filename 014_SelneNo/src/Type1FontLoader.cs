/*
 * Builds a Type1 FontFile from a stream by reading all of its bytes as ASCII text and taking the
 * first regex match as both text arguments. Any failure other than FontFormatException is wrapped
 * with a decoding message.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class Type1FontLoader : IConverter2
{
    private StreamSource3 source;
    private FontFile font;
    private static readonly Regex SUchPatternRex = new Regex(@"(?<CatiaHeader>\/Height 128 \/Width 128 [^\r\n]+)", RegexOptions.Compiled);
    
    /// <summary>
    /// FontFormatException is rethrown unchanged. Every other exception becomes bjd with the
    /// original kept as the inner exception.
    /// </summary>
    public FontFile __nc1631c0bbf2beef213199b80(StreamSource3 streamSource)
    {
        try
        {
            this.source = streamSource;
            this.Extract();
            return this.font;
        }
        catch (FontFormatException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new bjd("Bad image decoding", e);
        }
    }

    private void Extract()
    {
        string strBuff = string.Empty;
        var stream = this.source.OpenStream();
        try
        {
            stream.Position = 0;
            var imageArray = new byte[(int)stream.Length];
            int total = 0;
            // Read may return fewer bytes than asked, so the loop continues until the buffer is
            // full or Read returns zero. total then counts the bytes actually read.
            while (total < imageArray.Length)
            {
                int read = stream.Read(imageArray, total, imageArray.Length - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }
            var strAptrnRs = Encoding.ASCII.GetString(imageArray, 0, total);
            var lstMatches = Type1FontLoader.SUchPatternRex.Matches(strAptrnRs);
            // Only the first match is used. With no match, strBuff stays empty.
            if (lstMatches.Count > 0)
            {
                strBuff = lstMatches[0].Groups["CatiaHeader"].Value;
            }

            this.font = new FontFile(strBuff, strBuff, FontFormat.Type1, new LookupKey(this.source));
        }
        finally
        {
            // The stream is closed only when the source exists and CanCache returns true.
            if (this.source != null && this.source.CanCache())
            {
                stream.Close();
            }
        }
    }
}
