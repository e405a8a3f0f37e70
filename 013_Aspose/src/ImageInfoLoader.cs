/*
 * Reads a whole stream as ASCII text, pulls a name and a detail string out of it with two compiled
 * regular expressions, and returns one EntryLookup marked as a Type1 font. The reader is either
 * supplied with a display name or is a FileSource opened on a path, which then also serves as the
 * name. GetItems wraps ReadInfo: FatalException passes through unchanged, and any other exception
 * is wrapped in LoadFailure.
 */
using System;
using System.Text;

internal sealed class ImageInfoLoader : IDescriptorProvider
{
    private readonly ByteReader2 reader;
    private readonly string name;

    public ImageInfoLoader(ByteReader2 stream, string name)
    {
        this.reader = stream;
        this.name = name;
    }

    public ImageInfoLoader(string filePath)
    {
        this.reader = new FileSource(filePath);
        this.name = filePath;
    }

    /// <summary>
    /// Both patterns are static and compiled once; only the first match of each is used, read
    /// through a named group.
    /// </summary>
    private static System.Text.RegularExpressions.Regex namePattern =
        new System.Text.RegularExpressions.Regex(StringTable.d(2013338107), System.Text.RegularExpressions.RegexOptions.Compiled);

    private static System.Text.RegularExpressions.Regex detailPattern =
        new System.Text.RegularExpressions.Regex(StringTable.d(2013455706), System.Text.RegularExpressions.RegexOptions.Compiled);

    public EntryLookup[] GetItems()
    {
        EntryLookup info = null;
        try
        {
            info = this.ReadInfo();
        }
        catch (FatalException)
        {
            throw;
        }
        catch (Exception exception)
        {
            throw new LoadFailure(StringTable.d(2013339765), exception);
        }

        return new EntryLookup[] { info };
    }

    private EntryLookup ReadInfo()
    {
        var info = new EntryLookup();

        var source = this.reader.SWiFd();

        try
        {
            source.Position = 0;

            var bytes = new byte[(int)source.Length];

            int total = 0;
            // Read may return fewer bytes than asked for, so the loop repeats until the buffer is
            // full or a read returns 0. Only the bytes actually read are decoded, so a short
            // stream gives shorter text.
            while (total < bytes.Length)
            {
                int read = source.Read(bytes, total, bytes.Length - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }

            var text = Encoding.ASCII.GetString(bytes, 0, total);

            // Both start empty, so a missing name match leaves the name empty and a missing detail
            // match skips the detail.
            string name = string.Empty;
            string detail = string.Empty;
            var matches = namePattern.Matches(text);

            if (matches.Count > 0)
            {
                name = matches[0].Groups[StringTable.d(2013329274)].Value;
            }

            matches = detailPattern.Matches(text);

            if (matches.Count > 0)
            {
                detail = matches[0].Groups[StringTable.d(2013315931)].Value;
            }

            // The one matched name is stored through three separate setters.
            info.d(name);
            info.c(name);
            info.t(name);
            info.d(FontFormat.Type1);
            info.d(new SourceRef(null, this.reader, 0L));
            info.n(this.name);

            // The detail is first trimmed of whitespace and then of parentheses at either end, so
            // " (Regular) " becomes "(Regular)" and then "Regular".
            if (!string.IsNullOrEmpty(detail))
            {
                info.v(detail.Trim().Trim('(', ')'));
            }
        }
        finally
        {
            if (this.reader != null && this.reader.SWiFd())
            {
                source.Close();
            }
        }

        return info;
    }
}
