using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Jpeg2000;

/// <summary>
/// Aggregates the transformed path data of its items
/// </summary>
internal sealed class MeshAggregate : CachedPage
{
    private ItemList5 items;
    private bool isProcessed;
    private readonly object semaphore = new object();

    internal MeshAggregate()
    {
        items = new ItemList5();
    }

    /// <summary>
    /// Builds a plain CachedPage, not a MeshAggregate, so the items are not carried over. The same
    /// path objects are added, not clones.
    /// </summary>
    internal CachedPage Combine()
    {
        CachedPage retValue = new CachedPage();

        foreach (ICloneablePath path in this.GetContent().GetPaths())
        {
            retValue.GetContent().GetPaths().Add(path);
        }

        retValue.SetColors(this.GetColors());
        retValue.SetMaterials(this.GetMaterials());
        retValue.SetNormals(this.GetNormals());
        retValue.SetGroups(this.GetGroups());
        retValue.SetBounds(this.GetBounds());
        retValue.SetTransform(this.GetTransform());
        return retValue;
    }

    public ItemList5 GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Merges the transformed path data of all items
    /// </summary>
    /// <returns>Merged path data</returns>
    internal override RecordFactory2 Aggregate()
    {
        // The first check skips the lock once the merge is built. The second check, inside the
        // lock, stops a thread that waited on the lock from building it again.
        if (!isProcessed)
        {
            lock (semaphore)
            {
                if (!isProcessed)
                {
                    // FlagCount is the number of entries in the coordinate and flag arrays, and
                    // PointCount is the number of contour ends. The names are used as they stand.
                    int pointTotal = 0;
                    int contourTotal = 0;
                    foreach (Descriptor item in GetItems())
                    {
                        pointTotal += ((PathData)item.GetOwner().Aggregate()).FlagCount;
                        contourTotal += ((PathData)item.GetOwner().Aggregate()).PointCount;
                    }

                    // All output arrays are sized once to the totals, so the copy loop below never
                    // grows them.
                    PathData outPath = PathData.CreateBare();
                    outPath.XCoords = new double[pointTotal];
                    outPath.YCoords = new double[pointTotal];
                    outPath.PointFlags = new byte[pointTotal];
                    outPath.Locked = new bool[pointTotal];
                    outPath.Hidden = new bool[pointTotal];
                    outPath.ContourEnds = new ushort[contourTotal];

                    foreach (Descriptor item in GetItems())
                    {
                        AffineTransform transform = item.GetTarget();
                        PathData source = (PathData)item.GetOwner().Aggregate();
                        // outPath.FlagCount serves as the write offset into the output arrays and
                        // is advanced only after each item is copied.
                        for (int i = 0; i < source.FlagCount; i++)
                        {
                            double x, y;
                            // Each point is mapped through its own item's transform, so every part
                            // lands in one shared coordinate space.
                            transform.TransformPoint(source.XCoords[i], source.YCoords[i], out x, out y);
                            outPath.XCoords[i + outPath.FlagCount] = x;
                            outPath.YCoords[i + outPath.FlagCount] = y;
                            outPath.PointFlags[i + outPath.FlagCount] = source.PointFlags[i];
                            outPath.Locked[i + outPath.FlagCount] = source.Locked[i];
                            outPath.Hidden[i + outPath.FlagCount] = source.Hidden[i];
                        }

                        for (int i = 0; i < source.ContourEnds.Length; i++)
                        {
                            // Contour end indices are rebased by the points already written. For
                            // example, a first item with 4 points and a second item with ends [2]
                            // stores 4 + 2 = 6. Indices are stored as ushort, so values past 65535
                            // wrap.
                            outPath.ContourEnds[i + outPath.PointCount] = (ushort)(outPath.FlagCount + source.ContourEnds[i]);
                        }

                        // Both offsets must advance after the two copy loops, because those loops
                        // index with the pre-item values.
                        outPath.FlagCount += source.FlagCount;
                        outPath.PointCount += source.PointCount;
                    }

                    // The cache is set before the flag. Once the flag is raised, later calls skip
                    // rebuilding and return cachedData.
                    cachedData = outPath;
                    isProcessed = true;
                }
            }
        }

        return cachedData;
    }

    internal override void SetAggregate(RecordFactory2 value)
    {
        // A value set here counts as merged, so the next Aggregate keeps it.
        cachedData = value;
        isProcessed = true;
    }

    internal override CachedPage CreateEmpty()
    {
        return new MeshAggregate();
    }

    /// <summary>
    /// Descriptors are shared with the clone, not copied. isProcessed is carried over, so a built
    /// clone does not merge again.
    /// </summary>
    public override object Clone()
    {
        MeshAggregate retValue = base.Clone() as MeshAggregate;
        foreach (Descriptor item in items)
        {
            retValue.items.Add(item);
        }

        retValue.isProcessed = isProcessed;
        return retValue;
    }
}

/// <summary>
/// Json serializator. Exposes only json attributes
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class Jpeg2000Metadata : SelneNo.Xmp.IHasXmpData, IHasMetadata
{
    /// <summary>
    /// With opt-in serialization, only members marked JsonProperty are written, including the
    /// private fields below.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public SelneNo.Xmp.XmpPacketWrapper XmpData { get; set; }

    /// <summary>
    /// Gets the resolution along the Y (vertical) axis in dots per inch.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private double verticalResolution = 72.0;

    /// <summary>
    /// Gets the resolution along the X (horizontal) axis in dots per inch.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private double horizontalResolution = 72.0;

    /// <summary>
    /// Gets the number of bits per pixel.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private int bitsPerPixel = 24;

    public Jpeg2000Metadata(SelneNo.ImageOptions.Jpeg2000Options imageOptions)
    {
        // writeResolution follows whether ResolutionSettings is present. Without it, both
        // resolutions keep their 72 dpi defaults.
        this.SetWriteResolution(imageOptions.ResolutionSettings != null);
        if (this.GetWriteResolution())
        {
            this.SetVerticalResolution(imageOptions.ResolutionSettings.VerticalResolution);
            this.SetHorizontalResolution(imageOptions.ResolutionSettings.HorizontalResolution);
        }

        // The array is assigned by reference, so later changes to the options' array show up here.
        this.CompressionRatios = imageOptions.CompressionRatios;

        this.SetComments(imageOptions.Comments);
        this.SetCodec(imageOptions.Codec);
        XmpData = imageOptions.XmpData;
        SetIrreversible(imageOptions.Irreversible);
    }

    /// <summary>
    /// The deserializer uses this constructor. Field initializers supply 72, 72 and 24, and the
    /// JSON values then overwrite them.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    public Jpeg2000Metadata()
    {
    }

    /// <summary>
    /// Gets the resolution along the Y (vertical) axis in dots per inch.
    /// </summary>
    /// <returns>Returns the vertical resolution.</returns>
    public double GetVerticalResolution()
    {
        return this.verticalResolution;
    }

    /// <summary>
    /// Sets the resolution along the Y (vertical) axis in dots per inch.
    /// </summary>
    /// <param name="value">The vertical resolution value.</param>
    public void SetVerticalResolution(double value)
    {
        this.verticalResolution = value;
    }

    /// <summary>
    /// Gets the resolution along the X (horizontal) axis in dots per inch.
    /// </summary>
    /// <returns>Returns the horizontal resolution.</returns>
    public double GetHorizontalResolution()
    {
        return this.horizontalResolution;
    }

    /// <summary>
    /// Sets the resolution along the X (horizontal) axis in dots per inch.
    /// </summary>
    /// <param name="value">The horizontal resolution value.</param>
    public void SetHorizontalResolution(double value)
    {
        this.horizontalResolution = value;
    }

    /// <summary>
    /// Returns the indication to write resolution.
    /// </summary>
    /// <returns>Returns the indication to write resolution.</returns>
    public bool GetWriteResolution()
    {
        return this.writeResolution;
    }

    /// <summary>
    /// Sets the indication to write resolution.
    /// </summary>
    /// <param name="value">Indication to write resolution.</param>
    public void SetWriteResolution(bool value)
    {
        this.writeResolution = value;
    }

    /// <summary>
    /// Gets collection of comments.
    /// </summary>
    public string[] GetComments()
    {
        return this.comments;
    }

    /// <summary>
    /// Sets collection of comments.
    /// </summary>
    public void SetComments(string[] value)
    {
        this.comments = value;
    }

    /// <summary>
    /// Gets codec type to use.
    /// </summary>
    /// <returns>Returns <see cref="Jpeg2000Codec"/></returns>
    public Jpeg2000Codec GetCodec()
    {
        return this.codec;
    }

    /// <summary>
    /// Sets codec type to use.
    /// </summary>
    /// <param name="value">Codec type to use <see cref="Jpeg2000Codec"/></param>
    public void SetCodec(Jpeg2000Codec value)
    {
        this.codec = value;
    }

    /// <summary>
    /// Gets the number of bits per pixel.
    /// </summary>
    /// <returns>Returns the number of bits per pixel.</returns>
    public int GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    /// <summary>
    /// Sets the number of bits per pixel.
    /// </summary>
    /// <param name="value">The number of bits per pixel.</param>
    public void SetBitsPerPixel(int value)
    {
        this.bitsPerPixel = value;
    }

    /// <summary>
    /// Gets the resolution in dots per inch along the X and Y axes.
    /// </summary>
    /// <returns>The resolution setting.</returns>
    public ResolutionSetting ToResolutionSetting()
    {
        // Horizontal resolution is passed first, then vertical.
        return new ResolutionSetting(this.horizontalResolution, this.verticalResolution);
    }

    /// <summary>
    /// Gets bit rates compression (by default 20:1)
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public int[] CompressionRatios { get; set; }

    /// <summary>
    /// Indicates is image need to be encoded by irreversible algorithm.
    /// </summary>
    /// <returns>Returns the value indicates is image need to be encoded by irreversible algorithm.</returns>
    public bool GetIrreversible()
    {
        return this.irreversible;
    }

    /// <summary>
    /// Sets a value indicates is image need to be encoded by irreversible algorithm.
    /// </summary>
    /// <param name="value">The value indicates whether image need to be encoded by irreversible algorithm.</param>
    public void SetIrreversible(bool value)
    {
        this.irreversible = value;
    }

    /// <summary>
    /// Indicates whether image should encoded with irreversible algorithm.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private bool irreversible;

    /// <summary>
    /// Indicates whether writes the dpi values to the file.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private bool writeResolution;

    /// <summary>
    /// Collection of the comments that will be written to the file.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private string[] comments;

    /// <summary>
    /// The codec to use.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private Jpeg2000Codec codec;

    /// <summary>
    /// Applies the resolution settings.
    /// </summary>
    public void ApplyResolutionSettings(ResolutionSetting value)
    {
        // A null argument leaves every field unchanged, including writeResolution.
        if (value != null)
        {
            this.writeResolution = true;
            this.verticalResolution = value.VerticalResolution;
            this.horizontalResolution = value.HorizontalResolution;
        }
    }
}

internal static class MathUtil2
{
    /// <summary>
    /// Any value of 1 or less gives 0. For example, 5 gives 4, 1 gives 0 and -3 gives 0.
    /// </summary>
    public static int DecrementIfPositive(int decompositionLevelsCount)
    {
        if (decompositionLevelsCount <= 1)
        {
            return 0;
        }

        return decompositionLevelsCount - 1;
    }

    /// <summary>
    /// Adds one only while below mask and otherwise returns mask. For example, (3, 5) gives 4, (5,
    /// 5) gives 5 and (9, 5) gives 5.
    /// </summary>
    public static int IncrementBelow(int value, int mask)
    {
        {
            int bitCount = value;
            return bitCount < mask ? bitCount + 1 : mask;
        }
    }

    /// <summary>
    /// An empty dictionary gives 0.
    /// </summary>
    public static double Sum(Dictionary<int, double> priority)
    {
        var sum = 0.0;
        foreach (var pair in priority)
        {
            sum += pair.Value;
        }

        return sum;
    }

    public static double Sum(double[] priorities)
    {
        double sum = 0;
        for (var index = 0; index < priorities.Length; index++)
        {
            sum += priorities[index];
        }

        return sum;
    }

    public static double Sum(int[] priorities)
    {
        // The sum is kept in a long and only converted to double when it is returned.
        var sum = 0L;
        for (var index = 0; index < priorities.Length; index++)
        {
            sum += priorities[index];
        }

        return sum;
    }
}
