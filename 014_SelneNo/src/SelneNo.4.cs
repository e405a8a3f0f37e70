/*
 * Groups several independent helpers used around image masking, TIFF creation, pixel copying,
 * metric counting and parameter storage. LayeredMaskingResult collects path-based mask layers over
 * one image and renders each layer only when asked. BigTiffCreatorDescriptor matches BigTiff
 * options to a TIFF creator. PartialArgbPixelLoader writes blocks of ARGB pixels shifted by a
 * fixed offset. MetricRegistry counts named integer metrics per document store and inherits
 * entries from an enclosing registry. ParameterBag is a keyed value store with a fallback
 * dictionary and change notification.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;

/// <summary>
/// Instances come only from Create, because the constructor is private.
/// </summary>
internal sealed class LayeredMaskingResult : MaskingResult
{
    /// <summary>
    /// A layer's position in this list equals its ObjectNumber, because AddLayer passes the current
    /// count before adding.
    /// </summary>
    private readonly List<IMaskingLayer> layers;

    private LayeredMaskingResult(MaskingOptions masking, RasterImage image, Rectangle area) : base(masking, image, area)
    {
        this.layers = new List<IMaskingLayer>();
    }

    /// <summary>
    /// Returns a new array on each call, so callers cannot add or remove layers through it.
    /// </summary>
    public override IMaskingLayer[] Layers => this.layers.ToArray();

    public static LayeredMaskingResult Create(MaskingOptions masking, RasterImage image, Rectangle area)
    {
        return new LayeredMaskingResult(masking, image, area);
    }

    /// <summary>
    /// For example, the third layer added gets ObjectNumber 2. The outPath argument is stored in
    /// the layer as its inPath flag, unchanged.
    /// </summary>
    public void AddLayer(GraphicsPath path, bool outPath)
    {
        this.layers.Add(new MaskLayer(this, this.layers.Count, path, outPath));
    }

    /// <summary>
    /// Keeps a reference to its owner rather than copies of its settings, so rendering uses the
    /// owner's options, area and origin image as they are when GetImage or GetMask is called.
    /// </summary>
    private sealed class MaskLayer : IMaskingLayer
    {
        private readonly LayeredMaskingResult owner;
        private readonly int objectNumber;
        private readonly GraphicsPath path;
        private readonly bool inPath;

        public MaskLayer(LayeredMaskingResult result, int objectnumber, GraphicsPath src, bool inPath)
        {
            this.owner = result;
            this.objectNumber = objectnumber;
            this.path = src;
            this.inPath = inPath;
        }

        public Int32 ObjectNumber => this.objectNumber;

        public RasterImage GetImage()
        {
            return (RasterImage) MaskingHelper2.DrawMaskedImage(this.owner.MaskingOptions, this.owner.MaskingArea, this.owner.OriginImage, this.path, this.inPath);
        }

        public RasterImage GetMask()
        {
            // Builds fresh options with TIFF export settings instead of reusing the owner's, and
            // copies over only the masking area and the export source.
            MaskingOptions x = new MaskingOptions() { ExportOptions = MaskingHelper2.CreateTiffOptions() };
            x.MaskingArea = this.owner.MaskingArea;
            x.ExportOptions.Source = this.owner.MaskingOptions.ExportOptions.Source;
            return (RasterImage) MaskingHelper2.CreateGraphicsMask(x, this.path, this.inPath);
        }
    }
}

/// <summary>
/// Matches BigTiffOptions and any subclass of it, because of the is test, and hands out a
/// TiffImageCreator for them.
/// </summary>
internal sealed class BigTiffCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat => FileFormat.BigTiff;

    public bool CanCreate(SelneNo.ImageOptionsBase options)
    {
        return options is BigTiffOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new TiffImageCreator();
    }
}

internal sealed class PartialArgbPixelLoader : IPartialArgb32PixelLoader
{
    private readonly IPixelWriter image;
    private Point offset;

    public PartialArgbPixelLoader(IPixelWriter image, Point point)
    {
        this.image = image;
        this.offset = point;
    }

    /// <summary>
    /// Shifts the in-memory rectangle by the stored offset, clamps left and top at zero and keeps
    /// the size. Example: area at (5, 10), size 4x3, offset (-8, 2) is written at (0, 12), size
    /// 4x3. The pixel array is passed through unchanged.
    /// </summary>
    public void Process(Rectangle areaInMemoryBmp, Int32[] imageColors, Point destPoint, Point srcPoint)
    {
        Rectangle x = new Rectangle(System.Math.Max(0, areaInMemoryBmp.Left + this.offset.X), System.Math.Max(0, areaInMemoryBmp.Top + this.offset.Y), areaInMemoryBmp.Width, areaInMemoryBmp.Height);
        this.image.SaveArgb32Pixels(x, imageColors);
    }
}

/// <summary>
/// Counts named integer metrics for one document store. On construction it copies the entries of
/// the nearest enclosing registry, so increments made here also reach that registry's values.
/// </summary>
internal sealed class MetricRegistry : IXmlWriter, ILookupIndex
{
    /// <summary>
    /// Keys are lowercased by the Write methods and by Lookup.
    /// </summary>
    private Dictionary<string, MetricRegistry.MetricEntry> entries;
    private IDocumentStore document;
    private MetricRegistry parent;

    public MetricRegistry(IDocumentStore image)
    {
        this.document = image;
        // FindParent must run before InheritEntries, which reads parent.
        this.parent = FindParent(image);
        this.InheritEntries();
    }

    public static readonly string ScopeAll = StringDecoder.DecodeString(312698899);
    public static readonly string ScopeMax = StringDecoder.DecodeString(312698911);

    /// <summary>
    /// First scans the store's own child nodes and returns the registry of the first container
    /// found. Otherwise it climbs to the parent node if that is a Document node: it returns the
    /// parent's registry if the parent is a container, or else recurses from it. It returns null
    /// when there is no parent or the parent is not a Document.
    /// </summary>
    private static MetricRegistry FindParent(IDocumentStore image)
    {
        IDocumentContainer container = null;
        for (BaseNode node = image.GetFirstNode(); node != null; node = node.GetNextNode())
        {
            container = node as IDocumentContainer;
            if (container != null)
            {
                return (MetricRegistry) container.GetRegistry();
            }
        }
        if (image.GetParentNode() == null || image.GetParentNode().GetNodeKind() != NodeKind.Document)
        {
            return null;
        }
        image = image.GetParentNode() as IDocumentStore;
        container = image as IDocumentContainer;
        if (container != null)
        {
            return (MetricRegistry) container.GetRegistry();
        }
        return FindParent(image);
    }

    private void InheritEntries()
    {
        this.entries = new Dictionary<string, MetricRegistry.MetricEntry>();
        if (this.parent == null)
        {
            return;
        }
        // Each inherited entry is a clone linked back to the parent's entry through its source.
        foreach (MetricRegistry.MetricEntry sub in this.parent.entries.Values)
        {
            this.entries.Add(sub.GetKey(), sub.Clone(this));
        }
    }

    public IDocumentStore GetRoot()
    {
        return this.document;
    }

    /// <summary>
    /// Reads through the source link, so an inherited entry reports the parent's current value
    /// until Set detaches it. The name is matched as given, without lowercasing.
    /// </summary>
    public Boolean TryGetCount(string name, out int value)
    {
        if (this.entries.ContainsKey(name))
        {
            value = this.entries[name].GetValue();
            return true;
        }
        value = 0;
        return false;
    }

    /// <summary>
    /// Returns the sum for ScopeAll and the max for ScopeMax. It returns 0 for any other scope or
    /// for an unknown tag.
    /// </summary>
    public Int32 Lookup(string tag, string sub)
    {
        int result = 0;
        tag = tag.ToLowerInvariant();
        if (ScopeAll == sub)
        {
            if (this.entries.ContainsKey(tag))
            {
                return this.entries[tag].GetSum();
            }
        }
        else if (ScopeMax == sub)
        {
            if (this.entries.ContainsKey(tag))
            {
                return this.entries[tag].GetMax();
            }
        }
        else
        {
            return 0;
        }
        return result;
    }

    /// <summary>
    /// The attribute overloads default to an increment of 1 and a null scope, which Add treats like
    /// ScopeAll.
    /// </summary>
    public void WriteAttribute(string tag)
    {
        this.WriteAttribute(tag, 1, null);
    }

    public void WriteAttribute(string tag, string sub)
    {
        this.WriteAttribute(tag, 1, sub);
    }

    public void WriteAttribute(string tag, int value)
    {
        this.WriteAttribute(tag, value, null);
    }

    /// <summary>
    /// Accumulates into an existing entry. Otherwise it creates one whose value, sum and max all
    /// equal value, and the scope is not used on creation.
    /// </summary>
    public void WriteAttribute(string tag, int value, string sub)
    {
        tag = tag.ToLowerInvariant();
        if (this.entries.ContainsKey(tag))
        {
            this.entries[tag].Add(value, sub);
        }
        else
        {
            this.entries.Add(tag, new MetricRegistry.MetricEntry(tag, value, this));
        }
    }

    /// <summary>
    /// The element overloads default to a value of 0 and overwrite instead of accumulating.
    /// </summary>
    public void WriteElement(string tag)
    {
        this.WriteElement(tag, 0, null);
    }

    public void WriteElement(string tag, string sub)
    {
        this.WriteElement(tag, 0, sub);
    }

    public void WriteElement(string tag, int value)
    {
        this.WriteElement(tag, value, null);
    }

    public void WriteElement(string tag, int value, string sub)
    {
        tag = tag.ToLowerInvariant();
        if (this.entries.ContainsKey(tag))
        {
            this.entries[tag].Set(value, sub);
        }
        else
        {
            this.entries.Add(tag, new MetricRegistry.MetricEntry(tag, value, this));
        }
    }

    /// <summary>
    /// Returns the entry's owner, which is the parent registry for an inherited entry not yet Set
    /// and this registry otherwise. A missing tag also yields this registry.
    /// </summary>
    public MetricRegistry GetChild(string tag)
    {
        if (this.entries.ContainsKey(tag))
        {
            return this.entries[tag].GetOwner();
        }
        else
        {
            return this;
        }
    }

    internal sealed class MetricEntry
    {
        private string key;
        private int value;
        /// <summary>
        /// The parent entry this one was cloned from. It is null for entries created here and after
        /// Set.
        /// </summary>
        private MetricRegistry.MetricEntry source;
        private int sum;
        private int max;
        private MetricRegistry registry;
        private MetricRegistry owner;

        public MetricEntry(string name, int value, MetricRegistry setting)
        {
            this.key = name;
            this.value = value;
            this.sum = this.value;
            this.max = value;
            this.registry = setting;
            this.owner = setting;
        }

        public MetricRegistry GetOwner()
        {
            return this.owner;
        }

        public string GetKey()
        {
            return this.key;
        }

        public Int32 GetValue()
        {
            if (this.source != null)
            {
                return this.source.GetValue();
            }
            else
            {
                return this.value;
            }
        }

        public Int32 GetSum()
        {
            return this.sum;
        }

        public Int32 GetMax()
        {
            return this.max;
        }

        /// <summary>
        /// Widens to long before clamping. For example, int.MaxValue + 1 gives int.MaxValue instead
        /// of wrapping.
        /// </summary>
        private int SaturatingAdd(int left, int right)
        {
            long result = (long)left + right;
            if (result < int.MinValue)
            {
                return int.MinValue;
            }
            if (result > int.MaxValue)
            {
                return int.MaxValue;
            }
            return (int) result;
        }

        /// <summary>
        /// Also adds to the source's own value field, one level up only. Example, starting at value
        /// 3, sum 3, max 3: Add(2, null) gives 5, 5, 5. Add(2, ScopeMax) gives value 5, sum 3, max
        /// 5. Any other scope changes only value.
        /// </summary>
        public void Add(Int32 value, string sub)
        {
            if (this.source != null)
            {
                this.source.value = SaturatingAdd(value, this.source.value);
            }
            this.value = SaturatingAdd(value, this.value);
            if (sub == null || sub == MetricRegistry.ScopeAll)
            {
                this.sum = SaturatingAdd(value, this.sum);
                this.max = SaturatingAdd(value, this.max);
            }
            else if (sub == MetricRegistry.ScopeMax)
            {
                this.max = SaturatingAdd(value, this.max);
            }
        }

        /// <summary>
        /// Drops the source link and returns ownership to this registry, so later reads use this
        /// entry's own value. A scope other than null, ScopeAll or ScopeMax changes nothing but the
        /// link and owner.
        /// </summary>
        public void Set(Int32 value, string sub)
        {
            this.source = null;
            this.owner = this.registry;
            if (sub == null || sub == MetricRegistry.ScopeAll)
            {
                this.value = value;
                this.sum = value;
                this.max = value;
            }
            else if (sub == MetricRegistry.ScopeMax)
            {
                this.max = value;
            }
        }

        /// <summary>
        /// Copies only the key and the current value, so the clone's sum and max start at that
        /// value. The owner carries over from this entry.
        /// </summary>
        public MetricRegistry.MetricEntry Clone(MetricRegistry setting)
        {
            MetricRegistry.MetricEntry result = new MetricRegistry.MetricEntry(this.key, this.value, setting);
            result.source = this;
            result.owner = this.owner;
            return result;
        }
    }
}

/// <summary>
/// Reads fall back from the primary dictionary to the extra one. Only SetValue writes to the
/// primary dictionary, and it raises a change notification each time.
/// </summary>
[Tag]
internal abstract class ParameterBag : ChangeNotifier
{
    private readonly Dictionary<string, object> values;

    private Dictionary<string, object> extraValues = new Dictionary<string, object>();

    /// <summary>
    /// Keeps the given dictionary by reference, so later changes made by the caller show through.
    /// </summary>
    protected ParameterBag(Dictionary<string, object> data)
    {
        this.values = data;
    }

    protected ParameterBag()
    {
        this.values = new Dictionary<string, object>();
    }

    /// <summary>
    /// Counts only the primary dictionary and returns 0 when a null dictionary was passed in.
    /// </summary>
    public int Count
    {
        get
        {
            if (this.values == null)
            {
                return 0;
            }
            return this.values.Count;
        }
    }

    internal Dictionary<string, object> GetExtraValues()
	{
		return this.extraValues;
	}

	/// <summary>
	/// Rejects null, so GetValue can always query the extra dictionary.
	/// </summary>
	internal void SetExtraValues(Dictionary<string, object> settings)
	{
		if (settings == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312900818));
		}
		this.extraValues = settings;
	}

	/// <summary>
	/// Serializes only the primary values, not the extra ones.
	/// </summary>
	public virtual byte[] GetBytes2(int tagId)
    {
        return PdfValueSerializer.SerializeValue(this.values, tagId);
    }

    internal virtual Dictionary<string, object> GetValues()
	{
		return this.values;
	}

    /// <summary>
    /// Looks in the primary dictionary first, then the extra one, and returns new T() when the key
    /// is in neither, for example 0 for int. When T is the serializer's double type and the stored
    /// value is not a double, it converts the value. Other type mismatches throw
    /// InvalidCastException at the cast.
    /// </summary>
    protected internal T GetValue<T>(string key) where T : new()
    {
        object data;
        if (this.values.ContainsKey(key))
        {
            data = this.values[key];
        }
        else if (this.GetExtraValues().ContainsKey(key))
        {
            data = this.GetExtraValues()[key];
        }
        else
        {
            return new T();
        }
        if (typeof (T) == PdfValueSerializer.DoubleType && !(data is double))
        {
            data = PdfValueSerializer.ToDouble(data);
        }
        return (T)data;
    }

    /// <summary>
    /// Adds or replaces the value, then raises the change notification on every call, even when the
    /// value is the same.
    /// </summary>
    protected internal void SetValue(string key, object val)
    {
        if (this.values.ContainsKey(key))
        {
            this.values[key] = val;
        }
        else
        {
            this.values.Add(key, val);
        }
        this.RaiseChanged();
    }
}
