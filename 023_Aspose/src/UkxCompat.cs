/*
 * Maps tag names to loaded font tables, resolves readers from them, reads and writes a few binary
 * records, and builds gradient stop lists. ProfileRegistry fills its table once at construction,
 * either from a platform folder or from a given folder, and then guards lookups and edits with one
 * lock. GradientStopBuilder walks a gradient's channels through MirrorHelper, adding end stops for
 * pad or decal spread and a reflected copy for mirror spread; FindStop then searches the finished
 * list. The reader and writer classes each handle one fixed record layout, and Defaults2 holds
 * static constants.
 */
using System;
using System.Collections.Generic;
using System.IO;
internal sealed class ProfileRegistry
{
    /// <summary>
    /// Always non-null once a constructor finishes when the platform folder is used, since that
    /// path falls back to an empty dictionary.
    /// </summary>
    private Dictionary<string, EntryTable> _overrideTable;
    private readonly object _syncRoot = new object();
    public ProfileRegistry(string tagsDir)
    {
        // Empty strings are rejected along with null, both with ArgumentNullException.
        if (string.IsNullOrEmpty(tagsDir))
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405780355));
        }
        // Normalising to a full path and trimming a trailing backslash lets "dir\" and "dir" match
        // the platform folder. The comparison below ignores case.
        var resolved = Path.GetFullPath(tagsDir).TrimEnd('\\');
        // This call sits outside any try, so on platforms where the folder lookup throws
        // NotSupportedException, this constructor throws too.
        var embedded = InitializeOverridePath();
        if (string.Compare(resolved, embedded, StringComparison.CurrentCultureIgnoreCase) == 0)
        {
            InitializeFromOverridePath();
        }
        else
        {
            InitializeFromTagDirectory(tagsDir);
        }
    }
    private ProfileRegistry()
    {
        InitializeFromOverridePath();
    }
    /// <summary>
    /// Built through the private constructor, which loads the platform folder and tolerates its
    /// absence.
    /// </summary>
    public static readonly ProfileRegistry Shared = new ProfileRegistry();
    /// <summary>
    /// Returns the live dictionary rather than a copy, so later AddProfiles and RemoveProfiles
    /// calls show through it. Reads from it do not take the lock.
    /// </summary>
    public Dictionary<string, EntryTable> GetProfiles()
    {
        return _overrideTable;
    }
    /// <summary>
    /// Returns null when the tag is unknown or the table has no entry for the style. Otherwise each
    /// call creates a new reader instance.
    /// </summary>
    public IFontReader ResolveItem(string tagName, FontStyle2 ctx)
    {
        lock (_syncRoot)
        {
            IFontReader result = null;
            if (_overrideTable.TryGetValue(tagName, out EntryTable entry))
            {
                var info = entry.Lookup(ctx);
                if (info != null)
                {
                    result = info.CreateNew();
                }
            }
            return result;
        }
    }
    /// <summary>
    /// An exact key match wins. Failing that, the first table in dictionary enumeration order whose
    /// ContainsName accepts the name is returned, or null if none does.
    /// </summary>
    public EntryTable FindProfile(string tagName)
    {
        lock (_syncRoot)
        {
            if (!_overrideTable.TryGetValue(tagName, out EntryTable result))
            {
                foreach (var entry in _overrideTable.Values)
                {
                    if (entry.ContainsName(tagName))
                    {
                        result = entry;
                        break;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Existing keys are overwritten, so the later source wins on duplicates.
    /// </summary>
    public void AddProfiles(Dictionary<string, EntryTable> source)
    {
        lock (_syncRoot)
        {
            foreach (var pair in source)
            {
                _overrideTable[pair.Key] = pair.Value;
            }
        }
    }
    /// <summary>
    /// Only the keys of source matter; its values are ignored, and keys not present are skipped
    /// without error.
    /// </summary>
    public void RemoveProfiles(Dictionary<string, EntryTable> source)
    {
        lock (_syncRoot)
        {
            foreach (var pair in source)
            {
                _overrideTable.Remove(pair.Key);
            }
        }
    }
    private void InitializeFromOverridePath()
    {
        // Unsupported platforms and any loader exception are both swallowed here, leaving an empty
        // table instead of a failed construction.
        lock (_syncRoot)
        {
            string sysDir = null;
            try
            {
                sysDir = InitializeOverridePath();
            }
            catch (NotSupportedException)
            {
            }
            if (sysDir != null)
            {
                try
                {
                    var parser = new FontCache();
                    _overrideTable = parser.LoadFontsFromFolder(sysDir);
                }
                catch (Exception)
                {
                }
            }
            if (_overrideTable == null)
            {
                _overrideTable = new Dictionary<string, EntryTable>();
            }
        }
    }
    private void InitializeFromTagDirectory(string tagsDir)
    {
        lock (_syncRoot)
        {
            // Whatever LoadFonts returns is stored as is, with no empty-table fallback.
            _overrideTable = FontCache.LoadFonts(tagsDir);
        }
    }
    private string InitializeOverridePath()
    {
        // Unix gets a fixed folder. MacOSX, Other and platform value 128 throw
        // NotSupportedException. Every other platform joins a path from an environment variable
        // with a fixed subfolder.
        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.Unix:
                return ResourceStrings.GetString(-1405623746);
            case PlatformID.MacOSX:
                throw new NotSupportedException(ResourceStrings.GetString(-1405780054));
            case PlatformID.Other:
                throw new NotSupportedException(ResourceStrings.GetString(-1405780014));
            case (PlatformID)128:
                throw new NotSupportedException(ResourceStrings.GetString(-1405779981));
            default:
                return Path.Combine(Environment.GetEnvironmentVariable(ResourceStrings.GetString(-1405780195)), ResourceStrings.GetString(-1405617115));
        }
    }
}
internal sealed class PayloadReader3 : HeaderReaderBase
{
    public PayloadReader3()
    {
    }
    /// <summary>
    /// Wraps the incoming state in ExtendedState, attaches a bounds record read from the stream,
    /// and hands the wrapper back through the ref parameter. It returns true whenever no exception
    /// occurs.
    /// </summary>
    internal override bool ReadFrom(ref ParentState data, Stream input)
    {
        ExtendedState validated = new ExtendedState(data);
        // The reader is not disposed, which leaves the caller's stream open, since disposing a
        // BinaryReader closes its stream.
        BinaryReader reader = new BinaryReader(input);
        validated.SetExtra((BoundsRecord)new ByteQuadReader().ReadEntry(reader));
        data = validated;
        return true;
    }
}
internal sealed class HeaderWriter4 : RecordWriter4
{
    public HeaderWriter4()
    {
    }
    /// <summary>
    /// Throws InvalidCastException for any record that is not an AffineRecord. Otherwise it writes
    /// the six matrix terms in row order: M11, M12, M21, M22, then the two offsets.
    /// </summary>
    internal override void Write(BinaryWriter writer, Record2 record)
    {
        AffineRecord em = (AffineRecord)record;
        writer.Write(em.GetM11());
        writer.Write(em.GetM12());
        writer.Write(em.GetM21());
        writer.Write(em.GetM22());
        writer.Write(em.GetDx());
        writer.Write(em.GetDy());
    }
}
internal sealed class GradientStopBuilder
{
    /// <summary>
    /// Holds the constructor's retrieval flag. MakeColor passes its negation to ColorVector.
    /// </summary>
    private bool _isRTL;
    private ColorVector _editingEngine;
    private readonly List<GradientStop> _segments;
    public GradientStopBuilder(GradientSpec regions, bool retrieval, float scale, bool isLastEmitted)
    {
        _isRTL = retrieval;
        // With retrieval set, every component is scaled; otherwise only the fourth component is
        // scaled and the first three are multiplied by 1.
        _editingEngine = retrieval ? new ColorVector(scale) : new ColorVector(1f, 1f, 1f, scale);
        _segments = new List<GradientStop>();
        int count = regions.GetChannels().Length;
        // isLastEmitted reverses the walk. With 3 channels, j = 0 and i = 2 normally, or j = 2 and
        // i = 0 when reversed. The leading end stop sits at 0 and the trailing one at 1 normally,
        // or 1 and 0 when reversed.
        int j = isLastEmitted ? count - 1 : 0;
        float leftMark;
        ColorVector dark;
        ColorVector dark2;
        int i = count - 1 - j;
        leftMark = isLastEmitted ? 1f : 0f;
        float rightMark = 1f - leftMark;
        if (regions.GetSpreadMethod() == SpreadMethod.Pad || regions.GetSpreadMethod() == SpreadMethod.Decal)
        {
            dark = regions.GetSpreadMethod() == SpreadMethod.Pad
                ? MakeColor(regions.GetChannels()[j])
                : new ColorVector(0f);
            // Pad repeats the end channel's color and Decal uses an all-zero vector. The infinite
            // bound makes this stop catch every position before the start of the range.
            float bufferA = isLastEmitted ? float.PositiveInfinity : float.NegativeInfinity;
            GetStops().Add(new GradientStop(dark, bufferA, dark, leftMark));
        }
        else if (regions.GetSpreadMethod() == SpreadMethod.Mirror && isLastEmitted)
        {
            // For mirror spread, the reflected pass runs in the opposite direction to the main
            // one. When reversed it is added first, so list order still follows the walk.
            DrawRowScanline(regions, false);
        }
        MirrorHelper drawer = new MirrorHelper(regions, isLastEmitted);
        drawer.Iterate(new MirrorHandler(AppendSegment));
        if (regions.GetSpreadMethod() == SpreadMethod.Pad || regions.GetSpreadMethod() == SpreadMethod.Decal)
        {
            dark2 = regions.GetSpreadMethod() == SpreadMethod.Pad
                ? MakeColor(regions.GetChannels()[i])
                : new ColorVector(0f);
            // The trailing stop runs from the far mark out to infinity, covering every position
            // beyond the range.
            float bufferB = isLastEmitted ? float.NegativeInfinity : float.PositiveInfinity;
            GetStops().Add(new GradientStop(dark2, rightMark, dark2, bufferB));
        }
        else if (regions.GetSpreadMethod() == SpreadMethod.Mirror && !isLastEmitted)
        {
            DrawRowScanline(regions, true);
        }
    }
    public List<GradientStop> GetStops()
    {
        return _segments;
    }
    /// <summary>
    /// Scans in list order and returns the first stop whose range holds the value, so a position on
    /// a shared boundary goes to the earlier stop. Returns null if nothing matches.
    /// </summary>
    public GradientStop FindStop(float top)
    {
        foreach (GradientStop segment in GetStops())
        {
            if (Contains(top, segment.GetStart(), segment.GetEnd()))
            {
                return segment;
            }
        }
        return null;
    }
    private static bool Contains(float value, float lower, float upper)
    {
        // Both ends are inclusive and either order works: Contains(0.3, 0.5, 0.25) is true. Equal
        // bounds match only that exact value.
        if (lower < upper)
        {
            return value >= lower && value <= upper;
        }
        return value >= upper && value <= lower;
    }
    private void DrawRowScanline(GradientSpec regions, bool retrieval)
    {
        MirrorHelper drawer = new MirrorHelper(regions, retrieval);
        drawer.Iterate(new MirrorHandler(RecordRegion));
    }
    private ColorVector MakeColor(Channel value)
    {
        return new ColorVector(value, !_isRTL) * _editingEngine;
    }
    private void AppendSegment(Channel color, Channel endColor, float pos, float endPos)
    {
        GetStops().Add(new GradientStop(MakeColor(color), pos, MakeColor(endColor), endPos));
    }
    /// <summary>
    /// Reflects positions about 1 by mapping p to 2 − p, so a segment from 0.25 to 0.75 becomes
    /// 1.75 to 1.25. Segments that collapse to one point are dropped.
    /// </summary>
    private void RecordRegion(Channel color, Channel pos, float r, float s)
    {
        float pos1 = 2f - r;
        float pos2 = 2f - s;
        if (pos1 != pos2)
        {
            GetStops().Add(new GradientStop(MakeColor(color), pos1, MakeColor(pos), pos2));
        }
    }
}
internal sealed class SectionReader2 : HeaderReaderBase2
{
    public SectionReader2()
    {
    }
    /// <summary>
    /// Reads a size, a kind and exactly three item records, then takes the rest of the section as
    /// raw bytes.
    /// </summary>
    internal override Record2 ReadSection(BinaryReader reader)
    {
        ContainerData em = new ContainerData();
        em.SetSize(reader.ReadUInt32());
        em.SetKind(reader.ReadUInt32());
        IntPairReader parser = new IntPairReader();
        em.SetItems(new ItemRecord2[3]);
        em.GetItems()[0] = (ItemRecord2)parser.ReadRecord(reader);
        em.GetItems()[1] = (ItemRecord2)parser.ReadRecord(reader);
        em.GetItems()[2] = (ItemRecord2)parser.ReadRecord(reader);
        // The size is measured against the absolute stream position. For example, size 100 with
        // position 40 after the items leaves 60 bytes, and a position past the size throws.
        long remaining = (long)em.GetSize() - reader.BaseStream.Position;
        if (remaining < 0)
        {
            throw new InvalidDataException();
        }
        long available = Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
        // The byte count is capped by what the stream still holds and by int.MaxValue, so a
        // truncated stream yields fewer bytes instead of failing here.
        em.SetData(reader.ReadBytes((int)Math.Min(Math.Min(remaining, available), int.MaxValue)));
        return em;
    }
}
[Marker]
internal sealed class Defaults2
{
    /// <summary>
    /// The private constructor stops instances from being made; only the static values are meant
    /// for use.
    /// </summary>
    private Defaults2()
    {
    }
    public static readonly string Label = ResourceStrings.GetString(-1405729291);
    public static readonly string Tag = ResourceStrings.GetString(-1405729513);
    /// <summary>
    /// Reads the same resource key as Tag, so Code and Tag are always equal.
    /// </summary>
    public static readonly string Code = ResourceStrings.GetString(-1405729513);
    public static readonly int MaxLength = 22;
    public static readonly int MinLength = 3;
}
