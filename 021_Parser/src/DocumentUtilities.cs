using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System.Linq;

static class DocumentUtilities
{
    public static readonly char[] WordSeparators;

    public static bool IsOnFramework()
    {
        return System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription.StartsWith(ResourceStrings.GetString(844083294));
    }

    /// <summary>
    /// Creating each License object loads its component assembly. Load failures come back as
    /// FileLoadException and other failures as GalnoRasParserException, with only the innermost
    /// message.
    /// </summary>
    public static void ApplyLicenses()
    {
        try
        {
            new Aspose.Zip.License();
            new Aspose.Email.License();
            
            new SelneNo.License();
            new Aspose.Note.License();
            new DraneZo.License();
            new Aspose.Slides.License();
            new Aspose.Cells.License();
            new ZenbeMex.License();
        }        
        catch (FileLoadException fileLoadException)
        {
            throw new FileLoadException(fileLoadException.Message);
        }
        catch (TypeInitializationException initializationException)
        {
            Exception exception = initializationException;
            // Unwraps nested initializer failures to report the root cause.
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            
            if (exception is FileLoadException)
                throw new FileLoadException(exception.Message);
            throw new GalnoRasParserException(exception.Message);
        }
    }

    /// <summary>
    /// Jpeg2000 maps to JPEG as well. Formats not listed map to Unknown in MapFileFormat.
    /// </summary>
    private static Dictionary<SelneNo.FileFormat, GalnoRas.Parser.Options.FileType> imageFileTypes 
        = new Dictionary<SelneNo.FileFormat, GalnoRas.Parser.Options.FileType>
    {
        { SelneNo.FileFormat.Bmp, GalnoRas.Parser.Options.FileType.BMP },
        { SelneNo.FileFormat.Gif, GalnoRas.Parser.Options.FileType.GIF },
        { SelneNo.FileFormat.Jpeg, GalnoRas.Parser.Options.FileType.JPEG },
        { SelneNo.FileFormat.Png, GalnoRas.Parser.Options.FileType.PNG },
        { SelneNo.FileFormat.Tiff, GalnoRas.Parser.Options.FileType.TIFF },
        { SelneNo.FileFormat.Psd, GalnoRas.Parser.Options.FileType.PSD },
        { SelneNo.FileFormat.Jpeg2000, GalnoRas.Parser.Options.FileType.JPEG },
        { SelneNo.FileFormat.Djvu, GalnoRas.Parser.Options.FileType.DJVU },
        { SelneNo.FileFormat.Webp, GalnoRas.Parser.Options.FileType.WEBP },
        { SelneNo.FileFormat.Emf, GalnoRas.Parser.Options.FileType.EMF },
        { SelneNo.FileFormat.Svg, GalnoRas.Parser.Options.FileType.SVG },
        { SelneNo.FileFormat.Wmf, GalnoRas.Parser.Options.FileType.WMF }
    };

    /// <summary>
    /// Replaces all backslashes with slashes
    /// </summary>
    public static string NormalizeSeparators(string path)
    {
        return path.Replace('\\', '/');
    }

    /// <summary>
    /// Returns true if character is neither a letter nor a digit
    /// </summary>
    public static bool IsWordBoundaryChar(char c)
    {
        return !char.IsLetterOrDigit(c);
    }

    /// <summary>
    /// Returns true if the characters before start and after start + length are word boundaries or the text edges
    /// </summary>
    public static bool IsWordBoundaryAt(string text, int start, int length)
    {
        // Uses non-short-circuit & so both edges are always evaluated. Each side guards its own
        // index. Example: "a cat" with start 2, length 3: the space before it and the text end
        // both count.
        return (start == 0 || IsWordBoundaryChar(text[start - 1])) & (start + length >= text.Length || IsWordBoundaryChar(text[start + length]));
    }

    /// <summary>
    /// Returns true if flags parameter is null or its whole word option is set
    /// </summary>
    public static bool CanSkipByNoSpace(RegionSearchOptions flags)
    {
        if (flags == null)
            return true;

        return flags.GetWholeWord();
    }

    /// <summary>
    /// Returns true if flags parameter is null or its multiline option is set
    /// </summary>
    public static bool CanSkipByFlag(RegionSearchOptions flags)
    {
        if (flags == null)
            return true;

        return flags.GetMultiline();
    }

    /// <summary>
    /// Returns true if flags parameter is null or rectangle parameter intersects the bounds of flags parameter
    /// </summary>
    public static bool IsHorizontallyAligned(Rectangle rectangle, PlacedBounds flags)
    {
        if (flags == null || flags.GetBounds() == null)
            return true;

        // Horizontally the rectangle must reach into the bounds by at least min(2/3 of its width,
        // height × ratio) on each side. Example: width 30, height 10, ratio 1 gives margin 10, so
        // Left must be below Right − 10. Vertically any overlap is enough.
        return (rectangle.Left + Math.Min(rectangle.Size.Width * 2d / 3d, rectangle.Size.Height * flags.GetRatio()) < flags.GetBounds().Right &&
               rectangle.Right - Math.Min(rectangle.Size.Width * 2d / 3d, rectangle.Size.Height * flags.GetRatio()) > flags.GetBounds().Left) &
               (rectangle.Top < flags.GetBounds().Bottom && rectangle.Bottom > flags.GetBounds().Top);
    }

    /// <summary>
    /// Returns true if flags parameter is null or has no query,
    /// otherwise returns whether the query regular expression matches value parameter
    /// </summary>
    public static bool MatchesPattern(string value, RegionSearchOptions flags)
    {
        if (flags == null || string.IsNullOrEmpty(flags.GetQuery()))
            return true;

        RegexOptions options = flags.GetIgnoreCase() ? RegexOptions.None : RegexOptions.IgnoreCase;
        // A match longer than 10 seconds throws RegexMatchTimeoutException.
        return Regex.IsMatch(value, flags.GetQuery(), options, TimeSpan.FromSeconds(10));
    }

    /// <summary>
    ///  Returns enumerable list of double numbers. The method uses Invariant Culture. 
    ///  Returns null if string is null or empty or one of numbers can not be parsed.
    /// </summary>
    public static IList<double> ParseDoubles(string value)
    {
        if (string.IsNullOrEmpty(value))
            return null;

        List<double> values = new List<double>();
        // Empty items, as in "1;;2" or a trailing ';', fail parsing and make the whole result
        // null.
        string[] items = value.Split(new char[] { ';' });
        foreach (var item in items)
        {
            double result;
            if (double.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                values.Add(result);
            }
            else
            {
                return null;
            }
        }

        return values;
    }

    /// <summary>
    ///  Returns string representation of given list of double numbers. The method uses Invariant Culture. 
    ///  Returns null if enumerable is null or empty.
    /// </summary>
    public static string FormatDoubles(IEnumerable<double> values)
    {
        // Count() enumerates the sequence an extra time before formatting.
        if (values == null || values.Count() == 0)
            return null;

        StringBuilder sb = new StringBuilder();
        foreach (var value in values)
        {
            if (sb.Length > 0)
                sb.Append(ResourceStrings.GetString(844083317));
            sb.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Returns file type of given image stream
    /// </summary>
    public static GalnoRas.Parser.Options.FileType GetFileType(Stream imageStream)
    {
        return MapFileFormat(SelneNo.Image.GetFileFormat(imageStream));
    }

    /// <summary>
    /// Returns file type of given image format
    /// </summary>
    public static GalnoRas.Parser.Options.FileType MapFileFormat(SelneNo.FileFormat imageFormat)
    {
        if (!imageFileTypes.ContainsKey(imageFormat))
            return GalnoRas.Parser.Options.FileType.Unknown;
        return imageFileTypes[imageFormat];
    }

    /// <summary>
    /// The method loads source image stream and saves it to output image stream in the requested image format
    /// </summary>
    public static void ConvertImage(Stream input, Stream output, ImageOptions resizeOptions)
    {
        using (SelneNo.Image image = SelneNo.Image.Load(input))
        {
            // The image is registered before saving while it is still open. It is disposed when
            // the using block ends.
            Singleton<CacheKey>.GetInstance().Register<SelneNo.Image>(image, true, string.Empty);
            image.Save(output, ToImageOptions(resizeOptions));
        }
    }

    /// <summary>
    /// Converts ImageOptions of GalnoRas.Parser product to the proper image options of SelneNo product
    /// </summary>
    /// <param name="imageOptions">Image options object of GalnoRas.Parser product</param>
    /// <returns>Image options object of SelneNo product</returns>
    public static SelneNo.ImageOptionsBase ToImageOptions(ImageOptions imageOptions)
    {
        switch (imageOptions.ImageFormat)
        {
            case ImageFormat.Bmp:
                return new SelneNo.ImageOptions.BmpOptions();
            case ImageFormat.Gif:
                return new SelneNo.ImageOptions.GifOptions();
            case ImageFormat.Jpeg:
                return new SelneNo.ImageOptions.JpegOptions();
            case ImageFormat.Png:
                return new SelneNo.ImageOptions.PngOptions();
            case ImageFormat.WebP:
                return new SelneNo.ImageOptions.WebPOptions();
        }
        // Any other format throws NotSupportedException.
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Returns list of page image areas from GalnoRas.Parser container items list
    /// </summary>
    public static IEnumerable<PageImageArea> GetImageAreas(IEnumerable<ContainerItem> containerItems)
    {
        if (containerItems == null)
            return null;

        FileType fileType;
        List<PageImageArea> items = new List<PageImageArea>();
        foreach (ContainerItem containerItem in containerItems)
        {
            // Detection tries the extension first and opens the item's stream only when that
            // fails. A fresh stream is opened for the image itself.
            fileType = FormatDetector.Instance.GetFileTypeByExtension(containerItem.Name);
            if (fileType.Equals(FileType.Unknown))
            {
                using (var stream = containerItem.OpenStream())
                {
                    fileType = FormatDetector.Instance.GetFileInfo(stream, null).FileType;
                }
            }
            if (fileType.Format == FileFormat.Image)
            {
                using (var stream = containerItem.OpenStream())
                {
                    items.Add(new PageImageArea(stream, fileType, 0d));
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Returns rectangle of surrounding area of all given PageAreas items
    /// </summary>
    /// <typeparam name="T">PageArea</typeparam>
    public static GalnoRas.Parser.Data.Rectangle GetBoundingRectangle<T>(IEnumerable<T> pageAreas) where T: PageArea
    {
        // All four edges become set together on the first item.
        double? left = null, top = null, right = null, bottom = null;
        foreach (T item in pageAreas)
        {
            if (!left.HasValue || left.Value > item.Rectangle.Left)
            {
                left = new double?(item.Rectangle.Left);
            }
            if (!top.HasValue || top.Value > item.Rectangle.Top)
            {
                top = new double?(item.Rectangle.Top);
            }
            if (!right.HasValue || right.Value < item.Rectangle.Right)
            {
                right = new double?(item.Rectangle.Right);
            }
            if (!bottom.HasValue || bottom.Value < item.Rectangle.Bottom)
            {
                bottom = new double?(item.Rectangle.Bottom);
            }
        }
        // An empty sequence yields null rather than an empty rectangle.
        if (!left.HasValue)
            return null;
        return new GalnoRas.Parser.Data.Rectangle(left.Value, top.Value, right.Value, bottom.Value);
    }

    // Orders overlapping areas on the same line from left to right, all others from top to bottom
    public sealed class PositionComparer<T0> : IComparer<T0> where T0 : PageArea
    {
        public static readonly PositionComparer<T0> Instance = new PositionComparer<T0>();

        public int Compare(T0 left, T0 right)
        {
            // Same line means vertical overlap plus tops or bottoms within 3 units. This test is
            // not transitive, so sort order among chains of areas can depend on input order.
            if ((left.Rectangle.Top <= right.Rectangle.Bottom && left.Rectangle.Bottom >= right.Rectangle.Top) &&
                (Math.Abs(left.Rectangle.Top - right.Rectangle.Top) < 3 || Math.Abs(left.Rectangle.Bottom - right.Rectangle.Bottom) < 3))
            {
                return left.Rectangle.Left.CompareTo(right.Rectangle.Left);
            }
            return left.Rectangle.Top.CompareTo(right.Rectangle.Top);
        }
    }

    /// <summary>
    /// Check horizontal and vertical intersections for specified fragment of extracted content text
    /// Extracted fragment intersections spans are joined
    /// </summary>
    public static void RegroupTextAreas(IList<PageTextArea> areas)
    {
        if (areas.Count == 0)
            return;

        Page page = areas[0].Page;
        int count = areas.Count;
        int i = 0;
        PageTextArea area;
        List<PageTextArea> fragments;
        // A regrouped area is removed and appended at the end. count shrinks so appended areas are
        // not revisited. i stays put because the next area shifts into its slot.
        while (i < count)
        {
            area = areas[i];
            fragments = new List<PageTextArea>();
            foreach(var fragment in area.Areas)
            {
                fragments.Add(fragment);
            }
            MergeAdjacentFragments(fragments);
            RemoveEmptyAreas(fragments);
            // Areas whose fragments survive unchanged in count, or that would become empty, keep
            // their original object.
            if (area.Areas.Count == fragments.Count || fragments.Count == 0)
            {
                i++; continue;
            }
            areas.Remove(area);
            areas.Add(new PageTextArea(fragments, page));
            count--;
        }
    }

    private static void RemoveEmptyAreas(IList<PageTextArea> areas)
    {
        int i = 0;
        while (i < areas.Count)
        {
            if (string.IsNullOrEmpty(areas[i].Text.Trim()))
            {
                areas.RemoveAt(i);
                continue;
            }
            i++;
        }
    }

    private static void MergeAdjacentFragments(IList<PageTextArea> textFragments)
    {
        if (textFragments.Count == 0)
            return;
        Page page = textFragments[0].Page;
        int i = 0;
        while (i >= 0 && i < textFragments.Count - 1)
        {
            // Fragments narrower than 1 unit are dropped. The last fragment is never width-checked
            // because the loop stops before it.
            if (textFragments[i].Rectangle.Size.Width < 1)
            {
                textFragments.RemoveAt(i);
                i--;
                continue;
            }
            // Two fragments join only when their tops differ by under 1 unit and the second starts
            // within 1 unit of the first's right edge.
            bool rectanglesHaveEqualTops = Math.Abs(textFragments[i].Rectangle.Top - textFragments[i + 1].Rectangle.Top) < 1;
            bool rectanglesHaveIntersection = Math.Abs(textFragments[i + 1].Rectangle.Left - textFragments[i].Rectangle.Right) < 1;
            if (rectanglesHaveEqualTops && rectanglesHaveIntersection)
            {
                GalnoRas.Parser.Data.Rectangle rectangle = new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(textFragments[i].Rectangle.Left, textFragments[i].Rectangle.Top),
                new GalnoRas.Parser.Data.Size(textFragments[i + 1].Rectangle.Right - textFragments[i].Rectangle.Left, textFragments[i + 1].Rectangle.Bottom - textFragments[i].Rectangle.Top));

                // The merged fragment keeps the first one's baseline and style. Its height runs
                // from the first top to the second bottom.
                PageTextArea item = new PageTextArea(textFragments[i].Text + textFragments[i + 1].Text, new double?(textFragments[i].BaseLine), textFragments[i].TextStyle, page, rectangle);

                textFragments.RemoveAt(i + 1);
                textFragments.RemoveAt(i);
                textFragments.Insert(i, item);
                // Without advancing, the merged fragment can join the next one too.
                continue;
            }
            i++;
        }
    }

    /// <summary>
    /// The method splits text into lines and cuts each line to the specified maximum length if it is given.
    /// </summary>
    public static string[] SplitLines(string text, int? maxLength)
    {
        // Null or empty text gives no lines, not one empty line.
        string[] lines = string.IsNullOrEmpty(text) ? new string[0] :
                                    text.Split(new string[] { Environment.NewLine, ResourceStrings.GetString(844089079), ResourceStrings.GetString(844089087) }, StringSplitOptions.None);

        if (maxLength.HasValue)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                // Lines are cut to maxLength characters. Shorter lines stay as they are.
                lines[i] = lines[i].Length > maxLength.Value ? lines[i].Substring(0, maxLength.Value) : lines[i];
            }
        }

        return lines;
    }

    /// <summary>
    /// Converts byte array to MemoryStream
    /// </summary>
    public static Stream ToMemoryStream(byte[] bytes)
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(bytes, 0, bytes.Length);
        // Rewound so callers read from the first byte.
        stream.Position = 0;

        return stream;
    }

    public static Stream ToStringStream(string value)
    {
        // Create a stream object and a stream writer for putting data into the stream.
        MemoryStream stream = new MemoryStream();
        // NonClosingStream keeps the memory stream open when the writer is disposed. Disposing
        // still flushes the written text into it.
        using (TextWriter tw = new StreamWriter(new NonClosingStream(stream, true)))
        {
            tw.Write(value);
        }

        stream.Position = 0;
        return stream;
    }

    public static byte[] ReadAllBytes(Stream inputStream)
    {
        int bytesRead;
        byte[] buffer;

        using (MemoryStream memStream = new MemoryStream())
        {
            // Always reads from the start regardless of the current position, so the stream must
            // be seekable.
            inputStream.Seek(0, SeekOrigin.Begin);
            buffer = new byte[4096];

            while (true)
            {
                bytesRead = inputStream.Read(buffer, 0, buffer.Length);
                if (bytesRead == 0)
                {
                    return memStream.ToArray();
                }
                memStream.Write(buffer, 0, bytesRead);
            }
        }
    }

    /// <summary>
    /// Reads specified number of bytes from the stream
    /// </summary>
    public static byte[] ReadExactly(Stream stream, int length)
    {
        byte[] bytes = new byte[length];

        // A single Read may return fewer bytes than requested. Any short read throws instead of
        // retrying.
        if (stream.Read(bytes, 0, length) != length)
            throw new InvalidOperationException();

        return bytes;
    }

    public static void CopyStream(Stream input, Stream output)
    {
        const int bufferLength = 32767;

        byte[] buffer = new byte[bufferLength];
        int bytesRead;
        do
        {
            bytesRead = input.Read(buffer, 0, buffer.Length);
            // The final pass writes zero bytes after end of input is reached.
            output.Write(buffer, 0, bytesRead);
        }
        while (bytesRead > 0);
    }

    /// <summary>
    /// Copy specified number of bytes from input stream to output stream
    /// </summary>
    /// <param name="input">Input stream</param>
    /// <param name="output">Output stream</param>
    /// <param name="bytes">Number of bytes to copy from input to output</param>
    public static void CopyStreamLimited(Stream input, Stream output, long bytes)
    {
        byte[] buffer = new byte[32767];
        long count = bytes;
        int bytesRead;
        do
        {
            // Once count reaches zero, reads request 0 bytes and the loop ends. Input that ends
            // early just ends the copy.
            bytesRead = input.Read(buffer, 0, (int)Math.Min(count, (long)buffer.Length));
            count -= (long)bytesRead;
            output.Write(buffer, 0, bytesRead);
        }
        while (bytesRead > 0);
    }    

    /// <summary>
    /// Returns new stream which contains all bytes of current stream from given start position to the end
    /// </summary>
    public static Stream TakeTail(Stream stream, long startIndex)
    {
        // startIndex must be below Length, so asking for an empty tail throws.
        return ExtractRange(stream, startIndex, stream.Length - startIndex);
    }

    /// <summary>
    /// Copies given number of bytes from give start position to new stream
    /// </summary>
    public static Stream ExtractRange(Stream stream, long startIndex, long length)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844083324));
        // Accepts 0 ≤ startIndex < Length and startIndex + length ≤ Length. The source position is
        // left after the copied bytes.
        if (startIndex < 0L || startIndex >= stream.Length)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844083305));
        if (length < 0L || startIndex + length > stream.Length)
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844083218));
        
        stream.Position = startIndex;
        var outStream = new MemoryStream();
        byte[] fileBytes = new byte[4096];
        long bytesToStore = 0;
        var stored = 0;

        do
        {
            // Stops at end of input or once length bytes are stored, whichever comes first.
            stored = stream.Read(fileBytes, 0, (int)Math.Min((long)fileBytes.Length, length - bytesToStore));
            if (stored > 0)
            {
                outStream.Write(fileBytes, 0, stored);
                bytesToStore = bytesToStore + stored;
            }
        } while ((stored > 0) && bytesToStore < length);

        outStream.Position = 0;
        return outStream;
    }

    /// <summary>
    /// Formats DateTime instance using current culture format
    /// </summary>
    /// <param name="value">The instance to format.</param>
    public static string FormatDateTime(DateTime value)
    {
        // DateTime.MinValue means no value and yields null.
        if (DateTime.MinValue == value)
            return null;

        return ToUniversal(value).ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Formats an Int32 instance using current culture format
    /// </summary>
    /// <param name="value">The instance to format.</param>
    public static string FormatInt(int value)
    {
        // Zero means no value and yields null.
        if (value == 0)
            return null;

        return value.ToString(CultureInfo.CurrentCulture);
    }

    public static DateTime ToUniversal(DateTime date)
    {
        // Only Local values are converted. Utc and Unspecified are returned unchanged.
        if (date.Kind != DateTimeKind.Local)
            return date;
        return date.ToUniversalTime();
    }

    /// <summary>
    /// Set license for aspose assemblies in order to remove evaluation message
    /// </summary>
    public static void ApplyLicenseKeys()
    {
        // Runs only in the licensed state. Otherwise components keep their unlicensed behaviour.
        if (!CapacityLimits.IsLicensed())
            return;

        DispatchHost dispatchHost = new DispatchHost();
        dispatchHost.ExecuteTagged(string.Empty, null, string.Empty);

        RuntimeBridge.Reset();
        new Aspose.Cells.License().SetLicense(string.Empty);
        new Aspose.Slides.License().SetLicense(string.Empty);
        new ZenbeMex.License().SetLicense(string.Empty);
        new Aspose.Note.License().SetLicense(string.Empty);
        new Aspose.Email.License().SetLicense(string.Empty);
    }
}
