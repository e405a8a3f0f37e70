/*
 * Several small internal types sit together here. A static registry maps file extensions and file
 * formats to export-option prototypes and picks default options for a target file. A loader reads
 * a layered PSD stream stage by stage, reports progress and disposes the layers it has read if a
 * later stage fails. An enumerator walks slices of a block source, keeping a monitor lock on the
 * current slice's boxed value until it moves on. The remaining types cover shrinking allocation,
 * regex-based record parsing, Bezier smoothing, character lookup with a fallback, dissolve
 * blending and a color-plus-length style value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.ProgressManagement;
using SelneNo.ShapeSegments;

/// <summary>
/// Represents registry of image export options.
/// </summary>
internal sealed class ImageOptionsRegistry
{
    /// <summary>
    /// Keys are lowercase extensions without the dot, filled only by RegisterExtensionOptions. Each
    /// list keeps registration order, and FindOptionsForImage treats the first entry as the default
    /// for that extension.
    /// </summary>
    private static Dictionary<string, List<ImageOptionsBase>> extensions = new Dictionary<string, List<ImageOptionsBase>>();
    /// <summary>
    /// Holds one prototype per FileFormat, and the first registration for a format wins.
    /// GetFormatOf and GetFirstAvailableOptions read it.
    /// </summary>
    private static Dictionary<FileFormat, ImageOptionsBase> converters = new Dictionary<FileFormat, ImageOptionsBase>();
    /// <summary>
    /// Filled only by TryAddFormatOptions and read only by GetFormatOptions. It is separate from
    /// converters, and nothing here calls RegisterKnownExporters before using it.
    /// </summary>
    private static Dictionary<FileFormat, ImageOptionsBase> mapExport = new Dictionary<FileFormat, ImageOptionsBase>();

    /// <summary>
    /// The method adds export options for a file format.
    /// </summary>
    /// <param name="format">The image file format.</param>
    /// <param name="converter">The export options.</param>
    /// <returns><c>true</c> if options are registered; otherwise, <c>false</c>.</returns>
    public static bool TryAddFormatOptions(FileFormat format, ImageOptionsBase converter)
    {
        if (converter == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522904528));
        }

        // The first registration for a format wins. A later call with the same format returns
        // false and leaves the stored options in place.
        bool isAdded = !mapExport.ContainsKey(format);
        if (isAdded)
        {
            mapExport[format] = converter;
        }

        return isAdded;
    }

    /// <summary>
    /// The method returns options for exporting.
    /// </summary>
    /// <param name="type">The image file format.</param>
    /// <returns>A copy of the export options.</returns>
    public static ImageOptionsBase GetFormatOptions(FileFormat type)
    {
        ImageOptionsBase options;
        // Callers get the result of Clone() rather than the stored prototype. An unregistered
        // format yields null.
        return mapExport.TryGetValue(type, out options) ? options.Clone()  : null;
    }

    /// <summary>
    /// The method returns FileFormat by options.
    /// </summary>
    /// <param name="format">The option.</param>
    /// <returns>The FileFormat.</returns>
    public static FileFormat GetFormatOf(ImageOptionsBase format)
    {
        if (format == null)
        {
            return FileFormat.Unknown;
        }

        // Called before converters is read, so the lookup sees the exporters registered by that
        // call.
        ImageExportersRegistry.RegisterKnownExporters();

        Type type = format.GetType();
        // Matching compares exact runtime types, so a subclass of a registered options type does
        // not match and yields Unknown.
        foreach (KeyValuePair<FileFormat, ImageOptionsBase> item in converters)
        {
            if(type == item.Value.GetType())
            {
                return item.Key;
            }
        }

        return FileFormat.Unknown;
    }

    public static void ValidateOptionsForFile(string outputPath, ImageOptionsBase exportOptions)
    {
        // Options whose type full name lacks the configured prefix are not checked at all.
        if (!exportOptions.GetType().FullName.StartsWith(StringTable.GetString(1522904517)))
        {
            return;
        }

        // GetExtension keeps the dot, so "out.PNG" becomes ".png". A length under 2 means there is
        // no extension or only a dot, and validation is skipped.
        var outExt = System.IO.Path.GetExtension(outputPath).Trim().ToLower();
        if (outExt.Length < 2)
            return;

        outExt = outExt.Substring(1);

        ImageExportersRegistry.RegisterKnownExporters();

        // An extension nobody registered passes silently. Only a known extension with no options
        // of exactly this runtime type throws.
        if (!extensions.ContainsKey(outExt))
            return;

        foreach (ImageOptionsBase registeredOption in extensions[outExt])
        {
            if (registeredOption.GetType() == exportOptions.GetType())
                return;
        }

        throw new System.ArgumentException(StringTable.GetString(1522904486) + outExt + StringTable.GetString(1522904456));
    }

    public static ImageOptionsBase FindOptionsForImage(string fileName, Image imageToSave)
    {
        var imgVector = imageToSave as VectorImage;
        // Both conditions must hold: the object must be a VectorImage and its IsVectorImage() must
        // return true.
        bool isVectorImage = imgVector != null && imgVector.IsVectorImage();
        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904176), imgVector));

        var imgType = imageToSave.GetType();
        var imageNamespace = typeof(Image)?.Namespace;
        var clientNamespace = imgType?.Namespace ?? string.Empty;
        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904129), imgType));
        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904084), imageNamespace));
        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904288), clientNamespace));

        // An image type whose namespace does not start with the namespace of Image is treated as
        // external. External images skip both name-based checks below and go straight to the
        // extension lookup.
        bool isExternal = imageNamespace == null || clientNamespace == null || !clientNamespace.StartsWith(imageNamespace);

        // A null file name is treated as empty, so it ends in the length check below and returns
        // null.
        string ext = System.IO.Path.GetExtension(fileName ?? string.Empty).Trim().ToLower();
        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904254), ext));
        if (ext.Length < 2)
        {
            ExceptionGuard.HandleIgnored(StringTable.GetString(1522904199));
            return null;
        }

        ext = ext.Substring(1);
        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904931), ext));
        if (ext.Length == 0)
        {
            ExceptionGuard.HandleIgnored(StringTable.GetString(1522904887));
            return null;
        }

        if (!isExternal)
        {
            string imageClientName = imgType?.Name?.ToLower();
            ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904851), imageClientName));
            // For the library's own types, the lowercase type name is tested against the
            // extension. For example, "pngimage" starts with "png". IndexOf(...) == 1 also accepts
            // the extension after exactly one leading character.
            if (imageClientName != null && (imageClientName.StartsWith(ext) || imageClientName.IndexOf(ext) == 1))
            {
                if (!isVectorImage)
                {
                    // The library's own raster images (BmpImage -> bmp, PngImage -> png, etc.) require
                    // format-specific export options chosen by the user, thus null is returned.
                    ExceptionGuard.HandleIgnored(StringTable.GetString(1522905063));
                    return null;
                }
            }
        }

        ExceptionGuard.HandleIgnored(StringTable.GetString(1522905027));
        ImageExportersRegistry.RegisterKnownExporters();

        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904962), extensions.Count));

        // An extension with no registered options returns null rather than throwing.
        if (!extensions.ContainsKey(ext))
        {
            ExceptionGuard.HandleIgnored(StringTable.GetString(1522904670));
            return null;
        }

        List<ImageOptionsBase> arr = extensions[ext];
        ExceptionGuard.HandleIgnored(string.Format(StringTable.GetString(1522904634), arr.Count));
        if (arr.Count == 0)
        {
            ExceptionGuard.HandleIgnored(StringTable.GetString(1522904586));
            return null;
        }

        // This is a second, name-stem test for internal raster images that passed the first check.
        // For example, a JpegImage saved as ".jpg" fails the prefix test, since "jpegimage"
        // neither starts with "jpg" nor contains it. If any options registered under "jpg" are
        // named JpegOptions, both stems are "Jpeg" and null is returned.
        if (!isExternal)
        {
            foreach (ImageOptionsBase registeredOption in arr)
            {
                if (CheckClassesEqualForObtainingProperImageOptions(registeredOption, imgType) && !isVectorImage)
                {
                    ExceptionGuard.HandleIgnored(StringTable.GetString(1522904790));
                    return null;
                }
            }
        }

        // Vector images and external images fall through to here and get a clone of the first
        // options registered for the extension.
        return arr[0].Clone(); // First option is the default for the extension
    }

    internal static void RegisterExtensionOptions(string aextensions, ImageOptionsBase opt, FileFormat pt)
    {
        // Trim runs before the emptiness check, so the argument must not be null. A string of only
        // spaces becomes empty and is rejected.
        aextensions = aextensions.Trim().ToLower();

        if (string.IsNullOrEmpty(aextensions))
        {
            throw new ArgumentException(StringTable.GetString(1522904754), StringTable.GetString(1522904705));
        }

        if (opt == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522904714));
        }

        // Only the first options for a format are kept here, but the options are still added under
        // every listed extension below.
        if (!converters.ContainsKey(pt))
        {
            converters[pt] = opt;
        }

        // Commas and semicolons both separate extensions. For example, "JPG; jpeg" becomes "jpg"
        // and " jpeg", and each part is trimmed.
        var exts = aextensions.Split(',', ';');

        foreach (var v in exts)
        {
            var ext = v.Trim();
            // Appends without checking for duplicates. Registration order matters because the
            // first entry becomes the default in FindOptionsForImage.
            if (extensions.ContainsKey(ext))
            {
                extensions[ext].Add(opt);
            }
            else
            {
                List<ImageOptionsBase> arr = new List<ImageOptionsBase>(1);
                arr.Add(opt);
                extensions[ext] = arr;
            }
        }
    }

    /// <summary>
    /// Returns an instance of the PNG, BMP or JPEG export options
    /// </summary>
    /// <returns>A copy of the first registered options.</returns>
    internal static ImageOptionsBase GetDefaultOptions()
    {
        // Formats are tried in the order PNG, BMP, JPEG, and the first one present in converters
        // is returned.
        return GetFirstAvailableOptions(new[] { FileFormat.Png, FileFormat.Bmp, FileFormat.Jpeg });
    }

    /// <summary>
    /// Returns an instance of the first possible export options from the specified list.
    /// </summary>
    /// <returns>A copy of the first registered options.</returns>
    internal static ImageOptionsBase GetFirstAvailableOptions(FileFormat[] formats)
    {
        ImageExportersRegistry.RegisterKnownExporters();

        // Order of the array is the order of preference. If none is registered, the
        // ArgumentException below is thrown.
        foreach (var format in formats)
        {
            ImageOptionsBase imageOptionsBase;
            if (converters.TryGetValue(format, out imageOptionsBase))
            {
                return imageOptionsBase.Clone();
            }
        }

        throw new System.ArgumentException(StringTable.GetString(1522903423), StringTable.GetString(1522903376));
    }

    /// <summary>
    /// Stems are made by cutting a fixed number of characters, not by checking the suffix: names
    /// longer than 5 lose their last 5, and options names longer than 7 lose their last 7.
    /// "PngImage" gives "Png" and "PngOptions" gives "Png", so they match.
    /// </summary>
    private static bool CheckClassesEqualForObtainingProperImageOptions(ImageOptionsBase option, Type rasterImage)
    {
        string rasterImageTypeName = rasterImage.Name;
        if (rasterImageTypeName.Length > 5)
        {
            rasterImageTypeName = rasterImageTypeName.Substring(0, rasterImageTypeName.Length - ("Image".Length));
        }

        string optionTypeName = option.GetType().Name;
        if (optionTypeName.Length > 7)
        {
            optionTypeName = optionTypeName.Substring(0, optionTypeName.Length - ("Options".Length));
        }

        ExceptionGuard.HandleIgnored(String.Format(StringTable.GetString(1522903365), rasterImageTypeName, optionTypeName));

        return rasterImageTypeName.Equals(optionTypeName);
    }
}

/// <summary>
/// Holds a generic value and a count, exposed through property accessors.
/// </summary>
/// <typeparam name="T0">Type of the stored value.</typeparam>
internal sealed class ValueHolder4<T0> : PropertyContainer
{
    private T0 val1;

    private int val2;

    public ValueHolder4()
    {
        // Two bindings are added to the inherited entries: the first exposes the value typed as
        // T0, the second the count typed as int. Each binding carries two name strings and routes
        // through the object-typed accessors below.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetValueAsObject), new Action<object>(SetValueFromObject), typeof(T0), new string[2]
        {
            StringTable.GetString(1522730007),
            StringTable.GetString(1522932355)
        }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetCountAsObject), new Action<object>(SetCountFromObject), typeof(int), new string[2]
        {
            StringTable.GetString(1522730384),
            StringTable.GetString(1522928618)
        }));
    }

    /// <summary>
    /// Generic structure value.
    /// </summary>
    /// <returns>Stored value as generic type.</returns>
    public T0 GetValue()
    {
        return val1;
    }

    /// <summary>
    /// Sets value.
    /// </summary>
    /// <param name="val">Value as generic type.</param>
    public void SetValue(T0 val)
    {
        val1 = val;
    }

    /// <summary>
    /// Gets additional value.
    /// </summary>
    /// <returns>Stored value.</returns>
    public int GetCount()
    {
        return val2;
    }

    /// <summary>
    /// Sets Additional value.
    /// </summary>
    /// <param name="val">Value to set.</param>
    public void SetCount(int val)
    {
        val2 = val;
    }

    /// <summary>
    /// Gets the first item value.
    /// </summary>
    /// <returns>Generic value item.</returns>
    private object GetValueAsObject()
    {
        return GetValue();
    }

    /// <summary>
    /// Sets the first item value.
    /// </summary>
    /// <param name="val">Value as generic object.</param>
    private void SetValueFromObject(object val)
    {
        // An incompatible object throws InvalidCastException. When T0 is a value type, null throws
        // NullReferenceException while unboxing.
        SetValue((T0)val);
    }

    /// <summary>
    /// Gets the second item value.
    /// </summary>
    /// <returns>Second item value as generic object.</returns>
    private object GetCountAsObject()
    {
        return GetCount();
    }

    /// <summary>
    /// Sets the second item value.
    /// </summary>
    /// <param name="val">Value as generic object.</param>
    private void SetCountFromObject(object val)
    {
        // Only a boxed int is accepted. Another numeric type, such as a boxed long, throws
        // InvalidCastException instead of being converted.
        SetCount((int)val);
    }
}

/// <summary>
/// A named rectangle with a label, parsed from text.
/// </summary>
[Label]
internal sealed class ParsedRecord
{
    public int X;
    public int Y;
    public int Width;
    public int Height;
    public string Name = string.Empty;
    public string Label = string.Empty;

    /// <summary>
    /// One Regex instance is shared by every parse. The fields below are read from its named
    /// groups.
    /// </summary>
    private static Regex pattern = new Regex(StringTable.GetString(1522663671));

    /// <summary>
    /// If the text does not match, every group value is empty and Convert.ToInt32("") throws
    /// FormatException. TryParse relies on that exception to report a failed parse.
    /// </summary>
    private ParsedRecord(string text)
    {
        Match match = pattern.Match(text);
        // A configured substring is removed from both Name and Label. The integers are parsed
        // without such removal.
        Name = match.Groups[StringTable.GetString(1522999538)].Value.Replace(StringTable.GetString(1522931482), string.Empty);
        X = Convert.ToInt32(match.Groups[StringTable.GetString(1522663497)].Value);
        Y = Convert.ToInt32(match.Groups[StringTable.GetString(1522663487)].Value);
        Width = Convert.ToInt32(match.Groups[StringTable.GetString(1522663469)].Value);
        Height = Convert.ToInt32(match.Groups[StringTable.GetString(1522663443)].Value);
        Label = match.Groups[StringTable.GetString(1522663425)].Value.Replace(StringTable.GetString(1522931482), string.Empty);
    }

    /// <summary>
    /// Parses the text; returns null when it does not match.
    /// </summary>
    public static ParsedRecord TryParse(string text)
    {
        ParsedRecord record = null;
        // Any failure becomes null: null text, no match, non-numeric groups or values that
        // overflow Int32. Callers cannot tell these cases apart.
        try
        {
            record = new ParsedRecord(text);
        }
        catch (Exception)
        {
        }

        return record;
    }
}

/// <summary>
/// Base of nodes that can be negated or combined with other nodes.
/// </summary>
internal abstract class ChainableNodeBase : IIdentifiable
{
    protected ChainableNodeBase()
    {
    }

    public abstract string GetId();

    public abstract bool Matches(MediaQueryContext context);

    /// <summary>
    /// Both methods build a new node that holds a reference to this one, so negation and
    /// combination chains are built by nesting.
    /// </summary>
    public ChainableNodeBase Wrap()
    {
        return new NegatedNameFilter(this);
    }

    public ChainableNodeBase Combine(IIdentifiable other)
    {
        return new CompoundCondition(this, other);
    }
}

/// <summary>
/// Allocates arrays, reducing the requested size when memory is short.
/// </summary>
internal sealed class ArrayAllocator : ArrayAllocatorBase
{
    /// <summary>
    /// The returned array may be shorter than size when memory is short, so callers must use
    /// result.Length. Only byte arrays reject a non-positive size up front.
    /// </summary>
    public T[] AllocateArray<T>(long size)
    {
        if (typeof(T) == typeof(byte) && size <= 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522788797), StringTable.GetString(1522899908));
        }

        long length = size;
        T[] result = null;
        int divisor = 2;
        while (result == null)
        {
            try
            {
                // A positive configured maximum acts as a cap. Exceeding it is raised as
                // OutOfMemoryException so the same shrinking path handles it.
                if (ArrayCopier.GetMaxAllocationSize() > 0 && length > ArrayCopier.GetMaxAllocationSize())
                {
                    throw new OutOfMemoryException();
                }

                result = new T[length];
            }
            catch (OutOfMemoryException)
            {
                // The divisor doubles on each failure. For size 1000: 1000 fails, then 500, then
                // 125 (/4), then 15 (/8), then 15/16 = 0 is bumped to 1, and if 1 also fails, 1/32
                // = 0 rethrows.
                long reduced = length / divisor;
                if (length > 1L && reduced == 0L)
                {
                    reduced = 1L;
                }

                length = reduced;
                divisor <<= 1;
                if (length == 0L)
                {
                    throw;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Rows are shrunk before columns, and the returned Matrix2 carries the dimensions actually
    /// allocated, which may be smaller than those requested.
    /// </summary>
    public Matrix2<T> AllocateGrid<T>(int width, int height)
    {
        T[] data = null;
        int divisor = 2;
        int columns = width;
        int rows = height;
        while (data == null)
        {
            try
            {
                // The product is computed in long so large dimensions cannot wrap before the
                // limit check runs.
                long total = (long)columns * rows;
                // Counts above int.MaxValue or above a positive element limit are treated as out
                // of memory, so they take the shrinking path instead of failing outright.
                if (total > int.MaxValue || (MemoryLimit.GetMaxElementCount() > 0 && total > MemoryLimit.GetMaxElementCount()))
                {
                    throw new OutOfMemoryException();
                }

                data = new T[total];
            }
            catch (OutOfMemoryException)
            {
                // For 100x1000: rows become 500, 125, 15, then 0, which is clamped to 1. The
                // divisor is reset to 1 and then doubled to 2, so columns halve from 100 to 50,
                // then 12, and so on. The method rethrows only when 1x1 fails.
                if (rows > 1)
                {
                    rows /= divisor;
                    if (rows <= 1)
                    {
                        rows = 1;
                        divisor = 1;
                    }
                }
                else if (columns > 1)
                {
                    columns /= divisor;
                    if (columns < 1)
                    {
                        columns = 1;
                    }
                }
                else
                {
                    throw;
                }

                divisor <<= 1;
            }
        }

        return new Matrix2<T>(columns, rows, data);
    }

    public bool IsBelowLimit(ulong size)
    {
        // The ulong is converted to double for the comparison. Sizes equal to or above the
        // constant return false.
        return size < 1.61061273525e+09;
    }
}

/// <summary>
/// An error entry carrying a rank.
/// </summary>
internal sealed class RankedItem : ImageLoadException
{
    public int Rank;

    public RankedItem()
    {
    }

    public RankedItem(int rank, IStatsCollector collector)
        : base((IIndexProvider)collector)
    {
        Rank = rank;
    }

    public override string ToString()
    {
        // The error code from ComputeErrorCode and the rank are placed between configured text
        // pieces.
        return StringTable.GetString(1522930336) + ComputeErrorCode().ToString() + StringTable.GetString(1522930176) + Rank.ToString() + StringTable.GetString(1522931795);
    }
}

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class ProcessingMarkerAttribute : Attribute
{
}

/// <summary>
/// Turns a polyline into a smooth chain of cubic Bezier segments.
/// </summary>
internal sealed class CurveSmoother
{
    /// <summary>
    /// Needs at least two points. For n points, ComputeControlPoints returns 3(n-1)+1 points, and
    /// the loop steps by 3, so it fills exactly n-1 segments. For 3 points that means 7 control
    /// points and segments starting at indexes 0 and 3, with adjacent segments sharing an end
    /// point.
    /// </summary>
    public static ShapeSegment[] ToBezierSegments(PointF[] points, float tension)
    {
        ShapeSegment[] segments = new ShapeSegment[points.Length - 1];
        PointF[] controlPoints = ComputeControlPoints(points, tension);
        int segmentIndex = 0;
        for (int start = 0; start < controlPoints.Length - 3; start += 3)
        {
            segments[segmentIndex++] = new BezierSegment(
                controlPoints[start],
                controlPoints[start + 1],
                controlPoints[start + 2],
                controlPoints[start + 3]);
        }

        return segments;
    }

    public static PointF[] ComputeControlPoints(PointF[] points, float tension)
    {
        if (points == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522908544));
        }

        // With fewer than two points, the end-tangent lines index past the array and throw
        // IndexOutOfRangeException.
        int last = points.Length - 1;

        // Tangents: one-sided at the ends, central differences inside.
        PointF[] tangents = new PointF[points.Length];
        // Tension scales every tangent. With tension 0, all control points coincide with the end
        // points and each segment is a straight line.
        tangents[0].X = (points[1].X - points[0].X) * tension;
        tangents[0].Y = (points[1].Y - points[0].Y) * tension;
        tangents[last].X = (points[last].X - points[last - 1].X) * tension;
        tangents[last].Y = (points[last].Y - points[last - 1].Y) * tension;
        for (int i = 1; i < last; i++)
        {
            // For points (0,0), (1,2), (2,0) and tension 1, the middle tangent is (2-0, 0-0) =
            // (2,0), parallel to the chord joining its neighbours.
            tangents[i].X = (points[i + 1].X - points[i - 1].X) * tension;
            tangents[i].Y = (points[i + 1].Y - points[i - 1].Y) * tension;
        }

        // Each segment contributes its start point and two control points; the end point closes the chain.
        PointF[] result = new PointF[last * 3 + 1];
        for (int i = 0; i < last; i++)
        {
            PointF first = new PointF();
            // A third of each tangent converts the Hermite form to Bezier controls. In the example
            // above, segment 0 gets (1/3, 2/3) from tangent (1,2), and (1,2) - (2,0)/3 = (1/3, 2)
            // as its second control.
            first.X = points[i].X + tangents[i].X / 3f;
            first.Y = points[i].Y + tangents[i].Y / 3f;

            PointF second = new PointF();
            second.X = points[i + 1].X - tangents[i + 1].X / 3f;
            second.Y = points[i + 1].Y - tangents[i + 1].Y / 3f;

            result[3 * i] = points[i];
            result[3 * i + 1] = first;
            result[3 * i + 2] = second;
        }

        result[last * 3] = points[last];
        return result;
    }
}

/// <summary>
/// Loads layered PSD images.
/// </summary>
[Label]
internal sealed class PsdImageLoader4 : IImageLoader
{
    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        // The step count 6 matches the six HasEvent calls, one before each loading stage. The same
        // 6 is also passed to PsdImage2.Create.
        ProgressEventAdapter progress = ProgressEventAdapter.Create(6, loadOptions);
        // Rewinding makes reading start at the stream's beginning whatever its current position.
        stream.SeekBegin();

        ProgressHelper.HasEvent((IProgressSource2)progress, EventType.RelativeProgress);
        PsdHeader header = PsdHeader.TryRead(stream);

        ProgressHelper.HasEvent((IProgressSource2)progress, EventType.RelativeProgress);
        PsdDataBlock colorModeData = PsdDataBlock.ReadBlock(stream);
        LayerData layerData = null;

        ExtendedLoadOptions extendedOptions = loadOptions as ExtendedLoadOptions;
        bool readPalette = false;
        // Extended options decide both palette reading and the thumbnail setting. Plain or null
        // options remove the thumbnail handler instead.
        if (extendedOptions != null)
        {
            readPalette = extendedOptions.IsReadPalette();
            ImageFormatRegistry.ApplyThumbnailSetting(extendedOptions);
        }
        else
        {
            ImageFormatRegistry.RemoveThumbnailHandler();
        }

        header.IsVerified = readPalette;

        ProgressHelper.HasEvent((IProgressSource2)progress, EventType.RelativeProgress);
        LayerInfoWriter resources = LayerInfoWriter.Read(stream, readPalette);

        IIndexedPalette palette = null;
        // A palette is built for indexed or duotone color modes, and also whenever the color-mode
        // data block is non-empty.
        if (header.GetColorMode() == ColorModes.Indexed
            || header.GetColorMode() == ColorModes.Duotone
            || colorModeData.GetPayload().Length != 0)
        {
            palette = CreatePalette(resources, colorModeData);
        }

        PsdImage2 image;
        try
        {
            ProgressHelper.HasEvent((IProgressSource2)progress, EventType.RelativeProgress);
            layerData = PsdLayerParser.ReadLayers(stream, header, palette, readPalette, progress);
            // Records get layerData as Owner only after the layers have been read, so they can
            // refer to the parsed layers.
            for (int i = 0; i < resources.Records.Length; i++)
            {
                resources.Records[i].Owner = layerData;
            }

            ProgressHelper.HasEvent((IProgressSource2)progress, EventType.RelativeProgress);
            PaletteEntriesRecord paletteRecord;
            if (resources.TryGetRecord<PaletteEntriesRecord>(out paletteRecord))
            {
                paletteRecord.ApplyPaletteToContext();
                layerData.GetLayerRegistry().Register(layerData.GetLayers());
            }

            ProgressHelper.HasEvent((IProgressSource2)progress, EventType.RelativeProgress);
            // The decoder is created after the layers are read because it takes
            // layerData.IsHighBitDepth().
            ChannelDecoder decoder = ChannelDecoder.Create(stream, header, palette, layerData.IsHighBitDepth());
            bool hasNoLayers = layerData.GetLayers().Length == 0;
            image = PsdImage2.Create(header, colorModeData, resources, layerData, decoder, palette, 6, loadOptions, hasNoLayers);
            if (loadOptions != null && loadOptions.DefaultSetting != null)
            {
                image.InvokeDefault(loadOptions.DefaultSetting);
            }
        }
        catch
        {
            // If ReadLayers itself throws, layerData is still null and nothing is disposed here.
            // Layers from a later failure are disposed unless already disposed, and the original
            // exception is rethrown.
            if (layerData != null && layerData.GetLayers() != null)
            {
                foreach (PsdLayer layer in layerData.GetLayers())
                {
                    if (layer != null && !layer.Disposed)
                    {
                        layer.Dispose();
                    }
                }
            }

            throw;
        }

        return image;
    }

    private static IIndexedPalette CreatePalette(LayerInfoWriter resources, PsdDataBlock colorModeData)
    {
        ShortValueRecord record;
        if (resources.TryGetRecord<ShortValueRecord>(out record))
        {
            // When a ShortValueRecord is among the resources, its value is passed to the palette
            // together with the color-mode payload.
            return new IndexedPalette(colorModeData.GetPayload(), record.GetValue());
        }

        return new IndexedPalette(colorModeData.GetPayload());
    }
}

/// <summary>
/// Walks the slices of a block source, holding a lock on each current slice.
/// </summary>
internal abstract class LockingSequenceEnumerator<T0> : TypedRenderBase<T0>
{
    private readonly IEnumerator<ArraySlice<T0>> enumerator;
    private readonly BlockSource<T0> source;
    private bool hasCurrent;
    /// <summary>
    /// Holds the object whose monitor is currently entered, or null. Monitor.Exit must run on the
    /// thread that entered it, so one instance must be advanced and released on a single thread.
    /// </summary>
    private object lockedObject;
    private int collectCounter;

    protected LockingSequenceEnumerator(BlockSource<T0> source, BlockSink<T0> sink)
        : base(sink)
    {
        this.source = source;
        // The enumerator is built once from the sink's start, count and step and reused across
        // Process resets.
        enumerator = source.GetSlices(sink.Start, sink.Count, sink.Step).GetEnumerator();
    }

    protected abstract BufferRegion<T0> MakeCurrent(ArraySlice<T0> slice);

    protected abstract void DisposeCurrent(ArraySlice<T0> slice);

    public sealed override bool CanProcess()
    {
        // The previous slice is disposed and unlocked before moving on, so at most one monitor is
        // held at a time.
        if (hasCurrent)
        {
            DisposeCurrent(enumerator.Current);
            ReleaseLock();
            if (!source.IsInMemory())
            {
                // Post-increment makes the 1st, 9th, 17th and so on release trigger a gen-2
                // collection. This happens only for sources that are not in memory.
                if (collectCounter++ % 8 == 0)
                {
                    GC.Collect(2, GCCollectionMode.Optimized);
                }
            }
        }

        hasCurrent = enumerator.MoveNext();
        if (hasCurrent)
        {
            // The lock is taken before the region is published to the sink, so the sink never sees
            // an unlocked slice.
            AcquireLock(enumerator.Current.GetBoxedValue());
            Sink.SetCurrentRegion(MakeCurrent(enumerator.Current));
        }

        return hasCurrent;
    }

    public override void Process()
    {
        if (hasCurrent)
        {
            DisposeCurrent(enumerator.Current);
        }

        // Runs even without a current slice. ReleaseLock ignores a null lockedObject, so the call
        // is harmless then.
        ReleaseLock();
        hasCurrent = false;
        Sink.SetCurrentRegion(null);
        enumerator.Reset();
    }

    protected override void ReleaseManagedResources()
    {
        enumerator.Dispose();
        base.ReleaseManagedResources();
    }

    protected override void ReleaseUnmanagedResources()
    {
        // Releasing here frees a monitor still held when the object is disposed without Process
        // having run.
        ReleaseLock();
        base.ReleaseUnmanagedResources();
    }

    private void AcquireLock(object target)
    {
        Monitor.Enter(target);
        lockedObject = target;
    }

    private void ReleaseLock()
    {
        object target = lockedObject;
        if (target != null)
        {
            Monitor.Exit(target);
            lockedObject = null;
        }
    }
}

[Label]
internal sealed class ConfigDefaults
{
    private ConfigDefaults()
    {
    }

    /// <summary>
    /// Both this field and the next read the same table entry, so they hold equal strings.
    /// </summary>
    public static readonly string defaultValue = StringTable.GetString(1523015396);

    public static readonly string alternateValue = StringTable.GetString(1523015396);

    public static readonly string separatorValue = StringTable.GetString(1523015174);

    public static readonly int LetterCount = 26;

    public static readonly int DigitCount = 10;
}

/// <summary>
/// Maps characters to their character range information.
/// </summary>
internal sealed class CharacterMap2
{
    private CharacterRangeInfo fallback;
    private bool usePuaMapping;
    /// <summary>
    /// Keys are boxed chars. A stored null value behaves like a missing entry in the indexer.
    /// </summary>
    private readonly Hashtable map = new Hashtable();

    public CharacterMap2(bool usePuaMapping)
    {
        this.usePuaMapping = usePuaMapping;
    }

    public CharacterRangeInfo this[char symbol]
    {
        get
        {
            CharacterRangeInfo info = (CharacterRangeInfo)map[symbol];
            if (info != null)
            {
                return info;
            }

            // Only one alternate key is tried: a private-use symbol has its offset stripped, and
            // any other symbol has the offset added.
            if (usePuaMapping)
            {
                if (PuaCharCodec.IsPuaSymbol(symbol))
                {
                    return (CharacterRangeInfo)map[PuaCharCodec.StripPuaOffset(symbol)];
                }

                return (CharacterRangeInfo)map[PuaCharCodec.AddPuaOffset(symbol)];
            }

            return null;
        }

        set
        {
            map[symbol] = value;
        }
    }

    public int GetCount()
    {
        return map.Count;
    }

    public void Add(CharacterRangeInfo info)
    {
        // Keyed by the info's own symbol. A second info with the same symbol replaces the first.
        map[info.GetSymbol()] = info;
    }

    public CharacterRangeInfo GetFallback()
    {
        return fallback;
    }

    public void SetFallback(CharacterRangeInfo info)
    {
        fallback = info;
    }

    public CharacterRangeInfo FindOrFallback(char symbol)
    {
        CharacterRangeInfo info = this[symbol];
        if (info != null)
        {
            return info;
        }

        return GetDefault();
    }

    /// <summary>
    /// Scans linearly over the values. Hashtable order is unspecified, so if several entries share
    /// a low bound, which one is returned is not defined.
    /// </summary>
    public CharacterRangeInfo FindByCode(int code)
    {
        foreach (CharacterRangeInfo info in map.Values)
        {
            if (info.GetLowBound() == code)
            {
                return info;
            }
        }

        return GetDefault();
    }

    /// <summary>
    /// The order is the explicit fallback first, then the space character through the indexer, so
    /// PUA mapping applies to it. With neither available, it throws InvalidOperationException.
    /// </summary>
    private CharacterRangeInfo GetDefault()
    {
        CharacterRangeInfo info = fallback;
        if (info != null)
        {
            return info;
        }

        info = this[' '];
        if (info != null)
        {
            return info;
        }

        throw new InvalidOperationException(StringTable.GetString(1523547469));
    }
}

[Configuration(FormatKind.Binary)]
internal class SerializedSettings
{
    [Serialized]
    internal bool IsEnabled;

    [Serialized]
    internal bool IsVisible;

    [Serialized]
    internal bool IsLocked;

    [Serialized]
    internal string Name = string.Empty;

    [Serialized]
    internal string Caption = string.Empty;

    [Serialized]
    internal string Comment = string.Empty;

    [Serialized]
    internal List<string> Items = new List<string>();
}

/// <summary>
/// Dissolve blending: pixels are taken at random with a probability given by their alpha.
/// </summary>
internal sealed class DitheredFilter : AlphaBlender
{
    private Random rng;

    public DitheredFilter()
        : base(BlendMode.Dissolve)
    {
        // The fixed seed makes every instance produce the same sequence of random choices, so the
        // same calls give the same dissolve pattern.
        rng = new Random(42);
    }

    public override byte BlendChannel(byte source, byte backdrop, byte opacity, byte sourceAlpha, byte backdropAlpha)
    {
        // Opacity is passed last here, unlike this method's own parameter order.
        return ComposeAlpha(source, backdrop, sourceAlpha, backdropAlpha, opacity);
    }

    public override int BlendPixel(int decodedValue, int index, byte alpha)
    {
        // Index 0 and zero alpha return the value unchanged without drawing a random number.
        if (index == 0 || alpha == 0)
            return decodedValue;
        else
        {
            // Next(0, 256) yields 0 to 255, so the pixel is taken with probability (alpha+1)/256.
            // Alpha 255 always takes it, and alpha 127 takes it half the time. A taken pixel is
            // blended at full alpha 255.
            bool test = rng.Next(0, 256) <= alpha;
            if (!test)
                return decodedValue;
            else
                return base.BlendPixel(decodedValue, index, 255);
        }
    }
}

/// <summary>
/// A style value made of a color and an optional length.
/// </summary>
internal sealed class ColorStyleProxy : StyleValueBase
{
    private ColorValue2 color;
    private CssLength secondary;

    private ColorStyleProxy(ValueCodeBase value)
        : base(value)
    {
        // The value must be a CombinedNode, or the cast throws InvalidCastException. Its first
        // part becomes the color.
        AwrPair pair = ((CombinedNode)(object)value).Combine();
        color = pair.GetFirst().ToColorValue();
        // The length is optional. Without a second part, secondary stays null and GetSecondaryPart
        // returns null.
        if (pair.GetSecond() != null)
        {
            secondary = CssLength.Create((ValueCodeBase)pair.GetSecond());
        }
    }

    internal static ColorStyleProxy Create(ValueCodeBase value)
    {
        return new ColorStyleProxy(value);
    }

    public System.Drawing.Color GetColor()
    {
        return color.ToColor();
    }

    internal ColorValue2 GetPrimaryPart()
    {
        return color;
    }

    public CssLength GetSecondaryPart()
    {
        return secondary;
    }
}
