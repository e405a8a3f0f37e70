/// <summary>
/// Bundles three helpers. BlendState is a mutable set of rendering settings with fixed defaults and
/// five path slots filled by ResetPaths. LocaleNameMap keeps a set of names alongside a
/// language-id-to-name table, and a map compares equal to any string it contains. VectorLayerHelper
/// moves a PathDocument into and out of a layer's path, origin and color resources: lookups take
/// the first resource of each type, ApplyDocument fills them, and ReplaceResources writes them
/// back.
/// </summary>
internal sealed class BlendState
{
    internal dzm.dzn ColorMode;

    internal int Depth;

    internal int Spread;

    internal bool IsEnabled;

    internal double Opacity;

    internal OperandStack Operands = new OperandStack();

    internal double[] Bounds;

    internal System.Collections.Generic.Dictionary<int, int> IndexMap = new System.Collections.Generic.Dictionary<int, int>();

    internal UnitVector2D StartTransform;

    internal UnitVector2D EndTransform;

    internal Interpolator FirstStop;

    internal Interpolator SecondStop;

    internal UnitVector2D OffsetTransform;

    internal double PositionX;

    internal double PositionY;

    internal bool IsLinear;

    internal int Step;

    internal int SampleCount;

    internal int Rows;

    internal int Columns;

    internal SnapshotPair MaskPath;

    internal SnapshotPair CurrentPath;

    internal SnapshotPair ClipPath;

    internal SnapshotPair FillPath;

    internal SnapshotPair StrokePath;

    /// <summary>
    /// Only the fields set here get values. Depth, Opacity, IsEnabled, SampleCount, Rows and
    /// Columns keep their type defaults, and the five path fields stay unset until ResetPaths runs.
    /// </summary>
    public BlendState()
    {
        Bounds = new double[4];
        for (int i = 0; i < 4; i++)
        {
            Bounds[i] = 0.0;
        }

        StartTransform = new UnitVector2D();
        StartTransform.SetDirection(1.0, 0.0);
        EndTransform = new UnitVector2D();
        EndTransform.SetDirection(1.0, 0.0);
        OffsetTransform = new UnitVector2D();
        OffsetTransform.SetDirection(1.0, 0.0);
        FirstStop = new DataPointAccumulator();
        SecondStop = new DataPointAccumulator();
        PositionX = 0.0;
        PositionY = 0.0;
        IsLinear = true;
        Step = 1;
        Spread = 1;
        ColorMode = dzm.dzn.ProportionalDiverging;
    }

    /// <summary>
    /// Gives all five path fields the same value, built from what
    /// container.__n2224f21a18cfe304f078f606() returns; the cast through object throws if that
    /// result is not a PathData.
    /// </summary>
    public void ResetPaths(CachedPage container)
        => ClipPath = FillPath = StrokePath = MaskPath = CurrentPath = new SnapshotPair((PathData)(object)container.__n2224f21a18cfe304f078f606());
}
/// <summary>
/// names holds every name added, and its values are always 0. namesByLanguage keeps only the first
/// name added for each language id.
/// </summary>
internal sealed class LocaleNameMap
{
    private System.Collections.Generic.Dictionary<int, string> namesByLanguage = new System.Collections.Generic.Dictionary<int, string>();

    private System.Collections.Generic.Dictionary<string, int> names = new System.Collections.Generic.Dictionary<string, int>();

    internal LocaleNameMap(string value)
        => Add(value, 1033);

    public LocaleNameMap()
    {
    }

    /// <summary>
    /// Every successful add leaves its id in namesByLanguage, so this matches names being empty.
    /// </summary>
    public bool IsEmpty()
        => namesByLanguage.Count == 0;

    /// <summary>
    /// A null key throws ParseException2. Each name is kept once, and a language id keeps its first
    /// name: Add("A", 1033) then Add("B", 1033) leaves names {A, B}, but GetName(1033) is still
    /// "A".
    /// </summary>
    public void Add(string key, int lcid)
    {
        if (key is not null)
        {
            if (!names.ContainsKey(key))
            {
                names.Add(key, 0);
            }

            if (!namesByLanguage.ContainsKey(lcid))
            {
                namesByLanguage.Add(lcid, key);
            }

            return;
        }

        throw new ParseException2(StringDecoder.DecodeString(312504053));
    }

    /// <summary>
    /// Follows the same rules as Add, except that a record whose aexg() is null is skipped without
    /// an error; aexc() supplies the language id.
    /// </summary>
    internal void AddRecord(NameTableTag.bqh val)
    {
        if (val.aexg() is not null)
        {
            if (!names.ContainsKey(val.aexg()))
            {
                names.Add(val.aexg(), 0);
            }

            if (!namesByLanguage.ContainsKey((int)val.aexc()))
            {
                namesByLanguage.Add((int)val.aexc(), val.aexg());
            }
        }
    }

    public bool Contains(string variant)
        => names.ContainsKey(variant);

    public string[] GetNames()
    {
        string[] array = new string[names.Keys.Count];
        int num = 0;
        foreach (string key in names.Keys)
        {
            array[num++] = key;
        }

        return array;
    }

    /// <summary>
    /// Walks namesByLanguage and returns the name of the first of five fixed ids it meets. Failing
    /// that, it returns the first non-empty name seen, or an empty string if there is none. For
    /// example, {1036: "X", 2057: "Y"} yields "Y", and {1036: "X"} yields "X".
    /// </summary>
    public string GetDefaultName()
    {
        int num = 0;
        string text = string.Empty;
        foreach (int key in namesByLanguage.Keys)
        {
            num = key;
            // text is filled only while it is empty, so an empty first name lets a later name take
            // its place.
            if (string.IsNullOrEmpty(text))
            {
                text = namesByLanguage[num];
            }

            switch (num)
            {
                case 1033:
                case 2057:
                case 3081:
                case 4105:
                case 5129:
                    break;
                default:
                    continue;
            }

            return namesByLanguage[num];
        }

        return text;
    }

    public int[] GetLanguageIds()
    {
        int item = 0;
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
        foreach (int key in namesByLanguage.Keys)
        {
            item = key;
            list.Add(item);
        }

        return list.ToArray();
    }

    /// <summary>
    /// An unknown id returns an empty string rather than throwing.
    /// </summary>
    public string GetName(int lcid)
        => namesByLanguage.ContainsKey(lcid) ? namesByLanguage[lcid] : string.Empty;

    public override int GetHashCode()
        => base.GetHashCode();

    /// <summary>
    /// A map equals a string when it contains that name. A null map equals only a null string, and
    /// a non-null map never equals null.
    /// </summary>
    public static bool operator ==(LocaleNameMap value1, string value2)
        => value1?.Equals(value2) ?? (value2 is null);

    public static bool operator ==(string value1, LocaleNameMap value2)
        => value2?.Equals(value1) ?? (value1 is null);

    public static bool operator !=(LocaleNameMap value1, string value2)
        => !(value1?.Equals(value2) ?? (value2 is null));

    public static bool operator !=(string value1, LocaleNameMap value2)
        => !(value2?.Equals(value1) ?? (value1 is null));

    /// <summary>
    /// A string argument is checked with Contains; anything else, including null, falls back to
    /// reference equality.
    /// </summary>
    public override bool Equals(object obj)
    {
        string text = null;
        if (obj is string text2)
        {
            text = text2;
        }

        if (text is not null)
        {
            return Contains(text);
        }

        return (object)this == obj;
    }
}
/// <summary>
/// Converts between a PsdLayer's vector resources and a PathDocument. BuildLayer and WriteLayer
/// validate the layer before touching it.
/// </summary>
internal static class VectorLayerHelper
{
    /// <summary>
    /// Uses the layer's existing path data and color resources, or fresh defaults, and sizes the
    /// document to the container. Defaults created here are not added to the layer.
    /// </summary>
    public static PathDocument BuildLayer(PsdLayer svgImage)
    {
        ValidateLayer(svgImage);
        SelneNo.Size size = svgImage.Container.Size;
        VectorPathDataBase styleInfo = FindPathData(svgImage, create: true);
        ColorDescriptor colorDescriptor = FindColorDescriptor(svgImage, create: true);
        PathDocument document = new PathDocument(styleInfo, size);
        document.SetColor(colorDescriptor.Color);
        return document;
    }

    /// <summary>
    /// With addEmptyRecords false, the layer must already carry all three resources, because a
    /// missing one reaches ApplyDocument as null. Found objects are edited in place, and
    /// ReplaceResources then writes them into the list and appends any that were created.
    /// </summary>
    public static void WriteLayer(PsdLayer svgImage, PathDocument msoImage, bool addEmptyRecords)
    {
        ValidateLayer(svgImage);
        VectorPathDataBase pathData = FindPathData(svgImage, addEmptyRecords);
        VectorOriginDescriptor originDescriptor = FindOriginDescriptor(svgImage, addEmptyRecords);
        ColorDescriptor colorDescriptor = FindColorDescriptor(svgImage, addEmptyRecords);
        SelneNo.Size size = svgImage.Container.Size;
        ApplyDocument(pathData, originDescriptor, colorDescriptor, msoImage, size);
        ReplaceResources(svgImage, pathData, originDescriptor, colorDescriptor);
    }

    /// <summary>
    /// Rebuilds the resource list without any path, origin or color resource and keeps the rest in
    /// order.
    /// </summary>
    public static void RemoveLayerParts(PsdLayer svgImage)
    {
        System.Collections.Generic.List<ResourceBase> list = new System.Collections.Generic.List<ResourceBase>(svgImage.GetResources());
        System.Collections.Generic.List<ResourceBase> list2 = new System.Collections.Generic.List<ResourceBase>();
        for (int i = 0; i < list.Count; i++)
        {
            ResourceBase resource = list[i];
            if (!(resource is VectorPathDataBase) && !(resource is VectorOriginDescriptor) && !(resource is ColorDescriptor))
            {
                list2.Add(resource);
            }
        }

        svgImage.SetResources(list2.ToArray());
    }

    /// <summary>
    /// Appends to processingPaths one IntersectShapeAreas path per input path, with the same closed
    /// flag and segments. processingPaths must not be empty; each new path takes the last shape
    /// index plus one, so after a last index of 3, two paths get 4 and 5.
    /// </summary>
    public static void AppendIntersectedPaths(System.Collections.Generic.List<VectorPathData2> paths, System.Collections.Generic.List<VectorPathData2> processingPaths)
    {
        foreach (VectorPathData2 path in paths)
        {
            VectorPathData2 intersectedPath = new VectorPathData2();
            intersectedPath.SetClosed(path.IsClosed());
            intersectedPath.SetPathOperations(SelneNo.FileFormats.Core.VectorPaths.PathOperations.IntersectShapeAreas);
            intersectedPath.SetShapeIndex((ushort)(processingPaths[processingPaths.Count - 1].GetShapeIndex() + 1));
            foreach (PathSegment segment in path.GetSegments())
            {
                intersectedPath.GetSegments().Add(segment);
            }

            processingPaths.Add(intersectedPath);
        }
    }

    /// <summary>
    /// Replaces the path records as a whole: two fill-rule records come first, then each path's
    /// records for containerSize, with one ShapeParameters per path. The shape indexes of
    /// msoImage's own paths are reset to their list positions, so three paths get 0, 1 and 2, with
    /// matching OriginIndex values.
    /// </summary>
    private static void ApplyDocument(VectorPathDataBase pairsSection, VectorOriginDescriptor indexSection, ColorDescriptor contentSection, PathDocument msoImage, SelneNo.Size containerSize)
    {
        pairsSection.Version = msoImage.GetVersion();
        pairsSection.IsNotLinked = msoImage.GetIsNotLinked();
        pairsSection.IsDisabled = msoImage.GetIsDisabled();
        pairsSection.IsInverted = msoImage.GetIsInverted();
        System.Collections.Generic.List<ShapeParameters> list = new System.Collections.Generic.List<ShapeParameters>();
        System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> list2 = new System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord>();
        list2.Add((SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord)new SelneNo.FileFormats.Core.VectorPaths.PathFillRuleRecord((byte[])null));
        list2.Add((SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord)new SelneNo.FileFormats.Core.VectorPaths.InitialFillRuleRecord(msoImage.GetFillStartsWithAllPixels()));
        for (ushort num = 0; num < msoImage.GetPaths().Count; num++)
        {
            VectorPathData2 shapePath = msoImage.GetPaths()[num];
            shapePath.SetShapeIndex(num);
            list2.AddRange(shapePath.BuildRecords(containerSize));
            list.Add(new ShapeParameters
            {
                IsShapeInvalidated = true,
                OriginIndex = num
            });
        }

        pairsSection.Paths = list2.ToArray();
        indexSection.SetShapeOriginSettings(list.ToArray());
        contentSection.Color = msoImage.GetColor();
    }

    /// <summary>
    /// Puts the given object in place of every resource of its type and appends any type not found,
    /// so the list ends with at least one of each. A layer holding two path resources ends with the
    /// given one in both slots.
    /// </summary>
    private static void ReplaceResources(PsdLayer svgImage, VectorPathDataBase oldPairsSection, VectorOriginDescriptor oldIndexSection, ColorDescriptor oldContentSections)
    {
        bool flag = false;
        bool flag2 = false;
        bool flag3 = false;
        System.Collections.Generic.List<ResourceBase> list = new System.Collections.Generic.List<ResourceBase>(svgImage.GetResources());
        for (int i = 0; i < list.Count; i++)
        {
            ResourceBase resource = list[i];
            if (resource is VectorPathDataBase)
            {
                list[i] = oldPairsSection;
                flag = true;
                continue;
            }

            if (resource is VectorOriginDescriptor)
            {
                list[i] = oldIndexSection;
                flag2 = true;
                continue;
            }

            if (resource is ColorDescriptor)
            {
                list[i] = oldContentSections;
                flag3 = true;
            }
        }

        if (!flag)
        {
            list.Add(oldPairsSection);
        }

        if (!flag2)
        {
            list.Add(oldIndexSection);
        }

        if (!flag3)
        {
            list.Add(oldContentSections);
        }

        svgImage.SetResources(list.ToArray());
    }

    /// <summary>
    /// Returns the first VectorPathDataBase in resource order. If there is none, it returns a new
    /// SerializedTypeInfo when create is true and null otherwise; the two finders below follow the
    /// same rule.
    /// </summary>
    private static VectorPathDataBase FindPathData(PsdLayer inStreamContainer, bool create)
    {
        VectorPathDataBase pathData = null;
        foreach (ResourceBase item in inStreamContainer.GetResources())
        {
            if (item is VectorPathDataBase found)
            {
                pathData = found;
                break;
            }
        }

        if (create && pathData is null)
        {
            pathData = new SerializedTypeInfo();
        }

        return pathData;
    }

    private static VectorOriginDescriptor FindOriginDescriptor(PsdLayer inStreamContainer, bool create)
    {
        VectorOriginDescriptor originDescriptor = null;
        foreach (ResourceBase item in inStreamContainer.GetResources())
        {
            if (item is VectorOriginDescriptor found)
            {
                originDescriptor = found;
                break;
            }
        }

        if (create && originDescriptor is null)
        {
            originDescriptor = new VectorOriginDescriptor();
        }

        return originDescriptor;
    }

    private static ColorDescriptor FindColorDescriptor(PsdLayer inStreamContainer, bool create)
    {
        ColorDescriptor colorDescriptor = null;
        foreach (ResourceBase item in inStreamContainer.GetResources())
        {
            if (item is ColorDescriptor found)
            {
                colorDescriptor = found;
                break;
            }
        }

        if (create && colorDescriptor is null)
        {
            colorDescriptor = new ColorDescriptor();
        }

        return colorDescriptor;
    }

    /// <summary>
    /// Both checks throw ArgumentNullException, including for a non-null container whose Size is
    /// empty.
    /// </summary>
    private static void ValidateLayer(PsdLayer svgImage)
    {
        if (svgImage is null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312671855));
        }

        if (svgImage.Container is null || svgImage.Container.Size.IsEmpty)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312671860));
        }
    }
}
