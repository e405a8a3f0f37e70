/*
 * Guesses a text encoding from a sample of bytes by running an ordered list of detectors over one
 * prepared scan buffer and keeping the best-ranked result. A caller loads input with SetInput or
 * LoadFromStream, can set markup stripping and a declared charset, then calls DetectFormat. The
 * detectors read the prepared state back through the public getters. PrepareScanBuffer must run
 * before any detector, because it fills the scan buffer, text length, byte histogram and
 * control-code flag that they all share. DetectEncoding wraps the whole sequence for a stream and
 * maps the result to a .NET Encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class CharsetDetector2
{
    /// <summary>
    /// Shared by every instance. Registration order matters, because DetectFormat lets a later
    /// detector win a tie.
    /// </summary>
    private static readonly List<ItemDescriptor> detectors;
    public static readonly string DefaultEncoding;
    /// <summary>
    /// Holds at most 8000 bytes of text for the detectors to examine; PrepareScanBuffer fills it.
    /// </summary>
    private readonly byte[] scanBuffer = new byte[0x1f40];
    private int textLength;
    private bool hasControlCodes;
    private string declaredCharset;
    private byte[] inputBytes;
    private int inputLength;
    private Stream sourceStream;
    /// <summary>
    /// Histogram of byte values over the scan buffer. A short is wide enough because textLength
    /// never exceeds 8000.
    /// </summary>
    private readonly short[] byteCounts = new short[0x100];
    private bool stripMarkup;
    static CharsetDetector2()
    {
        string name = "UTF-8";
        detectors = new List<ItemDescriptor>();
        detectors.Add(new Utf7Detector());
        detectors.Add(new Utf8Detector());
        detectors.Add(new Utf16BeDetector());
        detectors.Add(new ContentDetector04());
        detectors.Add(new Utf32BeEncoding());
        detectors.Add(new Utf32LeDecoder());
        detectors.Add(new ShiftFendeviaCodePage());
        detectors.Add(new Iso2022JpEncoding());
        detectors.Add(new ContentDetector09());
        detectors.Add(new ContentDetector10());
        detectors.Add(new Gb18030Codec());
        detectors.Add(new ContentDetector12());
        detectors.Add(new ContentDetector13());
        detectors.Add(new Big5Encoding());
        detectors.Add(new CharsetDetector());
        detectors.Add(new ContentDetector16());
        detectors.Add(new RussianLocale());
        detectors.Add(new ArabicDetector());
        detectors.Add(new GreekEncodingDetector());
        detectors.Add(new ContentDetector20());
        detectors.Add(new ContentDetector21());
        detectors.Add(new Windows1251Encoding());
        detectors.Add(new ArabicCodePage());
        detectors.Add(new Koi8rEncoding());
        detectors.Add(new ContentDetector25());
        DefaultEncoding = name;
    }

    public static Encoding DetectEncoding(Stream stream)
    {
        long time;
        try
        {
            // The sample is always taken from the start of the stream. The caller's position is
            // put back before detection, so a successful call leaves the stream where it was.
            time = stream.Position;
            stream.Position = 0L;
            CharsetDetector2 detector = new CharsetDetector2();
            detector.SetDeclaredCharset(DefaultEncoding);
            // Asks for 0xc00 (3072) bytes, fewer than the 8000 the scan buffer can hold.
            byte[] buffer = StreamUtils.ReadBytes(stream, 0xc00);
            stream.Position = time;
            detector.SetInput(buffer);
            DetectionResult result = detector.DetectFormat();
            if (result != null)
            {
                return ToEncoding(result);
            }
            else
            {
                // When no detector returns a result, UTF-8 is returned instead of null.
                return Encoding.UTF8;
            }
        }
        catch (Exception)
        {
        }
        // Any exception yields null, including an unknown charset name passed to
        // Encoding.GetEncoding in ToEncoding.
        return null;
    }

    private static Encoding ToEncoding(DetectionResult a)
    {
        string charset = a.uwo();
        Encoding ret = Encoding.GetEncoding(charset);

        // On Windows, ISO-8859 results are swapped for the matching Windows code page. Latin-1 and
        // Latin-2 are always swapped; the Greek, Hebrew and Turkish ones only when uwp() returns
        // the listed string.
        if (PlatformUtils.IsWindows())
        {
            if ("ISO-8859-1".Equals(charset))
            {
                ret = Encoding.GetEncoding("Windows-1252");
            }
            else if ("ISO-8859-2".Equals(charset))
            {
                ret = Encoding.GetEncoding("Windows-1250");
            }
            else if ("ISO-8859-7".Equals(charset) && "el".Equals(a.uwp()))
            {
                ret = Encoding.GetEncoding("Windows-1253");
            }
            else if ("ISO-8859-8".Equals(charset) && "he".Equals(a.uwp()))
            {
                ret = Encoding.GetEncoding("Windows-1255");
            }
            else if ("ISO-8859-8-I".Equals(charset) && "he".Equals(a.uwp()))
            {
                ret = Encoding.GetEncoding("Windows-1255");

            }
            else if ("ISO-8859-9".Equals(charset) && "tr".Equals(a.uwp()))
            {
                ret = Encoding.GetEncoding("Windows-1254");
            }
        }

        return ret;
    }

    public void SetDeclaredCharset(string a)
    {
        this.declaredCharset = a;
    }

    public void LoadFromStream(Stream a)
    {
        this.sourceStream = a;
        // Reads up to 8000 bytes. It loops because Stream.Read may return fewer bytes than asked
        // for, and a zero return stops it early. The position is restored afterwards, so the
        // stream must be seekable.
        long x = this.sourceStream.Position;
        this.inputBytes = new byte[0x1f40];
        this.inputLength = 0;
        int max = 0x1f40;
        while (max > 0)
        {
            int n = this.sourceStream.Read(this.inputBytes, this.inputLength, max);
            if (n <= 0)
            {
                break;
            }
            this.inputLength += n;
            max -= n;
        }
        this.sourceStream.Position = x;
    }

    public void SetInput(byte[] a)
    {
        // The array is used as given, not copied, and its whole length counts as input.
        this.inputBytes = a;
        this.inputLength = a.Length;
    }

    public DetectionResult DetectFormat()
    {
        this.PrepareScanBuffer();
        DetectionResult match = null;
        // Each detector gets the same prepared instance. Because the test is CompareTo >= 0, an
        // equal-ranked later result replaces an earlier one, so list order breaks ties. The result
        // is null only when every detector returns null.
        for (int i = 0; i < detectors.Count; i++)
        {
            ItemDescriptor imm = detectors[i];
            DetectionResult match2 = imm.Resolve(this);
            if (match2 != null)
            {
                if (match == null)
                {
                    match = match2;
                }
                else if (match2.CompareTo(match) >= 0)
                {
                    match = match2;
                }
            }
        }
        return match;
    }

    public Stream GetStream()
    {
        return this.sourceStream;
    }

    public byte[] GetScanBuffer()
    {
        return this.scanBuffer;
    }

    public byte[] GetInputBytes()
    {
        return this.inputBytes;
    }

    public int GetTextLength()
    {
        return this.textLength;
    }

    public int GetInputLength()
    {
        return this.inputLength;
    }

    public bool HasControlCodes()
    {
        return this.hasControlCodes;
    }

    private void PrepareScanBuffer()
    {
        int i = 0;
        int j = 0;
        bool inArtificialTag = false;
        int nTags = 0;
        int nArtificialTags = 0;
        // When stripping, bytes inside <...> are dropped, and both angle brackets are dropped with
        // them. A '<' seen while already inside a tag is counted as nested.
        if (this.stripMarkup)
        {
            for (i = 0; (i < this.inputLength) && (j < this.scanBuffer.Length); i++)
            {
                byte b = this.inputBytes[i];
                if (b == 60)
                {
                    if (inArtificialTag)
                    {
                        nArtificialTags++;
                    }
                    inArtificialTag = true;
                    nTags++;
                }
                if (!inArtificialTag)
                {
                    this.scanBuffer[j++] = b;
                }
                if (b == 0x3e)
                {
                    inArtificialTag = false;
                }
            }
            this.textLength = j;
        }
        // Falls back to the raw bytes when the markup doesn't look like real tags. That means
        // fewer than 5 '<', or more nested '<' than a fifth of them (20 tags with 5 nested gives
        // 20/5 = 4 < 5), or under 100 stripped bytes from more than 600 input bytes. With
        // stripping off, nTags stays 0, so this branch always runs.
        if (((nTags < 5) || ((nTags / 5) < nArtificialTags)) || ((this.textLength < 100) && (this.inputLength > 600)))
        {
            int max = this.inputLength;
            if (max > 0x1f40)
            {
                max = 0x1f40;
            }
            for (i = 0; i < max; i++)
            {
                this.scanBuffer[i] = this.inputBytes[i];
            }
            this.textLength = i;
        }
        // The histogram is rebuilt from zero on each call, so repeated DetectFormat calls don't
        // pile up counts.
        Array.Clear(this.byteCounts, 0, this.byteCounts.Length);
        for (i = 0; i < this.textLength; i++)
        {
            int index = 0xff & this.scanBuffer[i];
            this.byteCounts[index]++;
        }
        // Flags any byte in 0x80–0x9F, the C1 control range of ISO-8859, which some Windows code
        // pages use for printable characters.
        this.hasControlCodes = false;
        for (int c = 0x80; c <= 0x9f; c++)
        {
            if (this.byteCounts[c] != 0)
            {
                this.hasControlCodes = true;
                break;
            }
        }
    }

    public void SetStripMarkup(bool a)
    {
        stripMarkup = a;
    }
}
