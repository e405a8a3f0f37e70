/*
 * Reads a header entry out of a stream-backed source by loading the whole stream as ASCII text and
 * pulling two values out of it with precompiled regular expressions. GetChildren is the public
 * entry point and returns that one entry, while ReadEntry does the reading, fills the entry's
 * fields and closes the stream afterwards only when the source owns it. Errors other than
 * FormatError are rewrapped as MetadataException, so callers see at most those two exception
 * types.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class HeaderInfoReader : IChildProvider2
{
    #region Fields
    private readonly StreamSourceBase source;
    private readonly string fileName;
    /// <summary>
    /// Both patterns are compiled once per process and shared by every instance; ReadEntry reads a
    /// named group from the first match of each.
    /// </summary>
    private static Regex processModeRegex = new Regex(ResourceStrings2.GetString(-923706680), RegexOptions.Compiled);
    private static Regex textHeightFactorRegex = new Regex(ResourceStrings2.GetString(-923705990), RegexOptions.Compiled);
    #endregion

    #region Constructor
    public HeaderInfoReader(StreamSourceBase a, string b)
    {
        this.source = a;
        this.fileName = b;
    }

    /// <summary>
    /// Wraps the path in a file stream source; the same path also becomes the entry's kind.
    /// </summary>
    public HeaderInfoReader(string a)
    {
        this.source = new FileStreamSource3(a);
        this.fileName = a;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Always returns a one-element array; a FormatError passes through unchanged, and any other
    /// failure is wrapped with the original as its inner exception.
    /// </summary>
    public ResourceEntry2[] GetChildren()
    {
        try
        {
            ResourceEntry2 a = this.ReadEntry();
            return new ResourceEntry2[] { a };
        }
        catch (FormatError)
        {
            throw;
        }
        catch (Exception exception2)
        {
            throw new MetadataException(ResourceStrings2.GetString(-923718233), exception2);
        }
    }

    #region Private methods
    /// <summary>
    /// Reads the header entry from the source stream.
    /// </summary>
    /// <returns>Header entry</returns>
    private ResourceEntry2 ReadEntry()
    {
        ResourceEntry2 result = new ResourceEntry2();
        Stream stream = source.OpenStream();
        // Both values start empty, so a text without a match still yields an entry whose title,
        // directory and full name are empty strings.
        string processMode = string.Empty;
        string textHeightFactor = string.Empty;
        try
        {
            stream.Position = 0;
            byte[] nres01 = new byte[stream.Length];
            // The whole stream is loaded at once; a length above the int range fails the cast, and
            // reading repeats until every byte is filled or the stream ends.
            int total = 0;
            int count = (int)stream.Length;
            while (total < count)
            {
                int read = stream.Read(nres01, total, count - total);
                if (read <= 0)
                    break;
                total += read;
            }
            string strHatchData = System.Text.Encoding.ASCII.GetString(nres01, 0, total);

            MatchCollection matches1 = processModeRegex.Matches(strHatchData);
            if (matches1.Count > 0)
                processMode = matches1[0].Groups[ResourceStrings2.GetString(-923301175)].Value;

            MatchCollection matches2 = textHeightFactorRegex.Matches(strHatchData);
            if (matches2.Count > 0)
                textHeightFactor = matches2[0].Groups[ResourceStrings2.GetString(-923531398)].Value;

            // The first regex's match feeds three fields at once.
            result.SetTitle(processMode);
            result.SetDirectoryName(processMode);
            result.SetFullName(processMode);
            result.SetParent(FontFileType.Type1);
            result.SetItem(new CaseInsensitiveKey(null, source, 0L));
            result.SetKind(fileName);
            // Caption is set only when the second pattern matched; whitespace is trimmed before
            // parentheses, so " (2.5) " becomes "2.5".
            if (!string.IsNullOrEmpty(textHeightFactor))
                result.SetCaption(textHeightFactor.Trim().Trim(new char[] { '(', ')' }));
        }
        finally
        {
            // A stream the source does not own is left open for the source to manage.
            if (source != null && source.OwnsStream())
                stream.Close();
        }

        return result;
    }
    #endregion

    #endregion
}
