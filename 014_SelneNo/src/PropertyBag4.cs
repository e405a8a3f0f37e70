/*
 * Holds a set of metadata values: fixed-length and padded text, a timestamp, a duration, a colour,
 * two ushort pairs, a glyph code, raw arrays and plain numbers. Accessors translate each value to
 * and from an ordinary .NET type. The accessors for guarded fields enter that field's own lock
 * object through Monitor, while sourceKind, flags, order, width and height are read and written
 * without a lock. Equality and hashing combine all fields, and CreateCopy builds a field-by-field
 * deep copy. SerializeState first fills any cleared field with a default and then packs the field
 * bytes in a fixed order.
 */
using System;
using System.Threading;
using SelneNo;

[Configuration(FormatKind.Binary)]
internal sealed class PropertyBag4 : ICloneable
{
    /// <summary>
    /// These lengths are handed to FixedAsciiString for author, comment and keywords. The
    /// constructor sets each to 41 and they are readonly, so every FixedAsciiString built for these
    /// fields, including the defaults that SerializeState recreates, uses that length.
    /// </summary>
    private readonly int authorLength;

    private readonly int commentLength;

    private readonly int keywordsLength;

    /// <summary>
    /// SerializeState writes this value as a single byte, so only its low eight bits reach the
    /// packed output.
    /// </summary>
    [Serialized]
    private SourceKind sourceKind;

    [Serialized]
    private uint flags;

    /// <summary>
    /// Array fields are stored and returned by reference: setters keep the caller's array and
    /// getters hand back the same instance, so the lock guards only the reference swap, not the
    /// elements.
    /// </summary>
    [Serialized]
    private ushort[] tagIds;

    [Serialized]
    private byte[] rawData;

    /// <summary>
    /// CreateCopy rebuilds this from its ToBytes output. SerializeState leaves it out of the packed
    /// bytes, and it also leaves out tagIds and offsets.
    /// </summary>
    [Serialized]
    private BinaryKeyValue transform;

    [Serialized]
    private uint width;

    [Serialized]
    private uint height;

    [Serialized]
    private uint[] offsets;

    /// <summary>
    /// Each guarded field has one lock object, created in the constructor and never replaced, so
    /// unrelated fields can be accessed concurrently. The keywords accessors take glyphLock instead
    /// of a lock of their own, and GetHashCode, CreateCopy and SerializeState handle keywords and
    /// glyph together under that one lock.
    /// </summary>
    private readonly object authorLock;

    private readonly object titleLock;

    private readonly object tagIdsLock;

    private readonly object positionLock;

    private readonly object commentLock;

    private readonly object durationLock;

    private readonly object modifiedLock;

    private readonly object offsetsLock;

    private readonly object glyphLock;

    private readonly object fillColorLock;

    private readonly object rawDataLock;

    private readonly object secondPositionLock;

    private readonly object transformLock;

    /// <summary>
    /// Unlike author, comment and keywords, title has no length stored here, and SetTitle has no
    /// null branch.
    /// </summary>
    [Serialized]
    private PaddedText title;

    [Serialized]
    private FixedAsciiString author;

    [Serialized]
    private TimeStamp modified;

    [Serialized]
    private ushort order;

    /// <summary>
    /// Used as two ushort slots: the numerator is exposed as the row and the denominator as the
    /// column. secondPosition is used the same way under its own lock.
    /// </summary>
    [Serialized]
    private UShortFraction position;

    [Serialized]
    private FixedAsciiString comment;

    [Serialized]
    private TimeCode duration;

    [Serialized]
    private ByteColor fillColor;

    [Serialized]
    private UShortFraction secondPosition;

    [Serialized]
    private LayerCode glyph;

    [Serialized]
    private FixedAsciiString keywords;

    [DefaultConstructor]
    public PropertyBag4()
    {
        authorLength = 41;
        commentLength = 41;
        keywordsLength = 41;
        authorLock = new object();
        titleLock = new object();
        tagIdsLock = new object();
        positionLock = new object();
        commentLock = new object();
        durationLock = new object();
        modifiedLock = new object();
        offsetsLock = new object();
        glyphLock = new object();
        fillColorLock = new object();
        rawDataLock = new object();
        secondPositionLock = new object();
        transformLock = new object();
        title = new PaddedText();
        // The fixed-length strings are built after their lengths are assigned above. Moving these
        // lines ahead of those assignments would pass the readonly ints' default of 0.
        author = new FixedAsciiString(authorLength, true);
        modified = new TimeStamp();
        order = 495;
        position = UShortFraction.Zero;
        comment = new FixedAsciiString(commentLength, true);
        duration = new TimeCode();
        fillColor = new ByteColor();
        secondPosition = UShortFraction.Zero;
        glyph = new LayerCode();
        keywords = new FixedAsciiString(keywordsLength, true);
    }

    public SourceKind GetSourceKind()
    {
        return sourceKind;
    }

    public void SetSourceKind(SourceKind value)
    {
        sourceKind = value;
    }

    /// <summary>
    /// Converts the stored PaddedText to a string under titleLock, and a null field yields null.
    /// The return inside try still runs the finally block, so the lock is released on every path.
    /// </summary>
    public string GetTitle()
    {
        object obj = titleLock;
        bool lockTaken = false;
        try
        {
            // The ref lockTaken overload sets the flag only once the monitor is held, so the
            // finally block exits only a lock that was actually entered.
            Monitor.Enter(obj, ref lockTaken);
            if (title == null)
            {
                return null;
            }
            return title.ToString();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Always replaces title with a new PaddedText padded with '\0'. A null value is passed on to
    /// PaddedText instead of clearing the field as SetAuthor does.
    /// </summary>
    public void SetTitle(string value)
    {
        object obj = titleLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            title = new PaddedText(value, '\0');
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public string GetAuthor()
    {
        object obj = authorLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (author == null)
            {
                return null;
            }
            return author.ToString();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// A null value clears the field, which GetAuthor then reports as null and SerializeState later
    /// replaces with a default 41-length string. Any other value is wrapped in a new
    /// FixedAsciiString of authorLength with '\0' as the pad character.
    /// </summary>
    public void SetAuthor(string value)
    {
        object obj = authorLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (value == null)
            {
                author = null;
                return;
            }
            author = new FixedAsciiString(value, authorLength, true, '\0');
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Copies the reference into a local under the lock and returns after releasing it. The caller
    /// receives the stored array itself, so changing its elements changes this bag, its equality
    /// and its hash code.
    /// </summary>
    public ushort[] GetTagIds()
    {
        object obj = tagIdsLock;
        bool lockTaken = false;
        ushort[] array;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            array = tagIds;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        return array;
    }

    public void SetTagIds(ushort[] value)
    {
        object obj = tagIdsLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            tagIds = value;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    /// <summary>
    /// Converts the stored TimeStamp through ToDateTime. A cleared field returns null, so callers
    /// can tell 'not set' apart from any real date.
    /// </summary>
    public DateTime? GetModified()
    {
        object obj = modifiedLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (modified == null)
            {
                return null;
            }
            return modified.ToDateTime();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// A value is wrapped in a new TimeStamp, and null clears the field. A cleared field does not
    /// stay cleared through SerializeState, which stamps the current UTC time into it.
    /// </summary>
    public void SetModified(DateTime? value)
    {
        object obj = modifiedLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (value.HasValue)
            {
                modified = new TimeStamp(value.Value);
            }
            else
            {
                modified = null;
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// order is packed first by SerializeState and is the first value folded into GetHashCode.
    /// </summary>
    public ushort GetOrder()
    {
        return order;
    }

    public void SetOrder(ushort value)
    {
        order = value;
    }

    /// <summary>
    /// The row is the numerator of position, and a null position reads as 0.
    /// </summary>
    public ushort GetRow()
    {
        object obj = positionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (position == null)
            {
                return 0;
            }
            return position.GetNumerator();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Creates a (0, 0) fraction when position is null, then changes only the numerator in place,
    /// leaving the column as it was. Example: with position null, SetRow(3) gives (3, 0), and a
    /// later SetColumn(5) gives (3, 5).
    /// </summary>
    public void SetRow(ushort value)
    {
        object obj = positionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (position == null)
            {
                position = new UShortFraction(0, 0);
            }
            position.SetNumerator(value);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// The column is the denominator of position. Nothing here divides by it, so 0 is an ordinary
    /// value.
    /// </summary>
    public ushort GetColumn()
    {
        object obj = positionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (position == null)
            {
                return 0;
            }
            return position.GetDenominator();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Mirrors SetRow for the denominator: creates (0, 0) when needed and keeps the existing
    /// numerator.
    /// </summary>
    public void SetColumn(ushort value)
    {
        object obj = positionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (position == null)
            {
                position = new UShortFraction(0, 0);
            }
            position.SetDenominator(value);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public string GetComment()
    {
        object obj = commentLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (comment == null)
            {
                return null;
            }
            return comment.ToString();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Follows the same rules as SetAuthor but with commentLength: null clears the field, and
    /// anything else becomes a '\0'-padded FixedAsciiString of length 41.
    /// </summary>
    public void SetComment(string value)
    {
        object obj = commentLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (value == null)
            {
                comment = null;
                return;
            }
            comment = new FixedAsciiString(value, commentLength, true, '\0');
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public TimeSpan? GetDuration()
    {
        object obj = durationLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (duration == null)
            {
                return null;
            }
            return duration.ToTimeSpan();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Null clears duration. SerializeState later replaces a cleared value with a default TimeCode
    /// instead of writing nothing.
    /// </summary>
    public void SetDuration(TimeSpan? value)
    {
        object obj = durationLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (!value.HasValue)
            {
                duration = null;
            }
            else
            {
                duration = new TimeCode(value.Value);
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Returns null only after SetFillColor(null), because the constructor starts with a default
    /// ByteColor.
    /// </summary>
    public Color? GetFillColor()
    {
        object obj = fillColorLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (fillColor == null)
            {
                return null;
            }
            return fillColor.ToColor();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public void SetFillColor(Color? value)
    {
        object obj = fillColorLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (!value.HasValue)
            {
                fillColor = null;
            }
            else
            {
                fillColor = new ByteColor(value.Value);
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// rawData is the only array that SerializeState packs. It goes in last and as stored, without
    /// the defaulting applied to other fields.
    /// </summary>
    public byte[] GetRawData()
    {
        object obj = rawDataLock;
        bool lockTaken = false;
        byte[] result;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result = rawData;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        return result;
    }

    public void SetRawData(byte[] value)
    {
        object obj = rawDataLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            rawData = value;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Uses the same numerator/denominator scheme as GetRow, but on secondPosition and under
    /// secondPositionLock, so the two pairs can be updated independently.
    /// </summary>
    public ushort GetSecondRow()
    {
        object obj = secondPositionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (secondPosition == null)
            {
                return 0;
            }
            return secondPosition.GetNumerator();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Lazily creates (0, 0) like SetRow and keeps the existing second column.
    /// </summary>
    public void SetSecondRow(ushort value)
    {
        object obj = secondPositionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (secondPosition == null)
            {
                secondPosition = new UShortFraction(0, 0);
            }
            secondPosition.SetNumerator(value);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public ushort GetSecondColumn()
    {
        object obj = secondPositionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (secondPosition == null)
            {
                return 0;
            }
            return secondPosition.GetDenominator();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public void SetSecondColumn(ushort value)
    {
        object obj = secondPositionLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (secondPosition == null)
            {
                secondPosition = new UShortFraction(0, 0);
            }
            secondPosition.SetDenominator(value);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Returns the stored BinaryKeyValue instance itself; only CreateCopy makes an independent
    /// copy.
    /// </summary>
    public BinaryKeyValue GetTransform()
    {
        object obj = transformLock;
        bool lockTaken = false;
        BinaryKeyValue result;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result = transform;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        return result;
    }

    public void SetTransform(BinaryKeyValue value)
    {
        object obj = transformLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            transform = value;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// width and height are plain fields with no lock and no range check, so any uint, including 0,
    /// is accepted and packed.
    /// </summary>
    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public uint[] GetOffsets()
    {
        object obj = offsetsLock;
        bool lockTaken = false;
        uint[] result;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result = offsets;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        return result;
    }

    public void SetOffsets(uint[] value)
    {
        object obj = offsetsLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            offsets = value;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// glyph is a LayerCode holding a numeric part and a separator character. The name is its
    /// ToString form.
    /// </summary>
    public string GetGlyphName()
    {
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (glyph == null)
            {
                return null;
            }
            return glyph.ToString();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Null clears glyph, after which GetGlyphSymbol reports ' ' and GetGlyphCode reports 0. Any
    /// other string replaces the whole LayerCode at once.
    /// </summary>
    public void SetGlyphName(string value)
    {
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (value == null)
            {
                glyph = null;
                return;
            }
            glyph = new LayerCode(value);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Returns the separator part, or ' ' when glyph is null. ' ' is also the separator that
    /// SetGlyphCode uses when starting from null, so a ' ' result does not show whether a glyph is
    /// set.
    /// </summary>
    public char GetGlyphSymbol()
    {
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (glyph == null)
            {
                return ' ';
            }
            return glyph.GetSeparatorChar();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Rebuilds glyph instead of mutating it, carrying over the current numeric part, or 0 if glyph
    /// is null. Example: after SetGlyphCode(7) from null, glyph is (7, ' '), and
    /// SetGlyphSymbol('-') then gives (7, '-').
    /// </summary>
    public void SetGlyphSymbol(char value)
    {
        ushort numericPart = 0;
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (glyph != null)
            {
                numericPart = glyph.GetNumericPart();
            }
            glyph = new LayerCode(numericPart, value);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public ushort GetGlyphCode()
    {
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (glyph == null)
            {
                return 0;
            }
            return glyph.GetNumericPart();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Counterpart of SetGlyphSymbol: keeps the current separator, or ' ' when glyph is null, and
    /// replaces the numeric part. Reading the old part and building the new LayerCode happen in one
    /// lock hold, so a concurrent SetGlyphSymbol cannot slip in between the two steps.
    /// </summary>
    public void SetGlyphCode(ushort value)
    {
        char separator = ' ';
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (glyph != null)
            {
                separator = glyph.GetSeparatorChar();
            }
            glyph = new LayerCode(value, separator);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Keywords take glyphLock, the same monitor as the glyph accessors, so keyword and glyph reads
    /// and writes serialize against each other.
    /// </summary>
    public string GetKeywords()
    {
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (keywords == null)
            {
                return null;
            }
            return keywords.ToString();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Follows the same null and padding rules as SetAuthor, using keywordsLength.
    /// </summary>
    public void SetKeywords(string value)
    {
        object obj = glyphLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (value == null)
            {
                keywords = null;
                return;
            }
            keywords = new FixedAsciiString(value, keywordsLength, true, '\0');
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Null checks use (object) casts so the overloaded operator is not re-entered. Two nulls are
    /// equal, exactly one null is unequal, and two instances compare through EqualsState.
    /// </summary>
    public static bool operator ==(PropertyBag4 left, PropertyBag4 right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }
        if ((object)right == null)
        {
            return (object)left == null;
        }
        return left.EqualsState(right);
    }

    public static bool operator !=(PropertyBag4 left, PropertyBag4 right)
    {
        return !(left == right);
    }

    /// <summary>
    /// The is test rejects null and other types before the cast, so EqualsState never receives null
    /// from here.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is PropertyBag4 && EqualsState((PropertyBag4)obj);
    }

    /// <summary>
    /// Compares every field. The text fields go through their getters, so each becomes a string
    /// under its own lock and a cleared field matches only another cleared field. Arrays go through
    /// ArrayHelper2.ArrayEquals, and the rest use ==. other must be non-null, because other.order
    /// is read first.
    /// </summary>
    public bool EqualsState(PropertyBag4 other)
    {
        return order == other.order && GetAuthor() == other.GetAuthor() && GetTitle() == other.GetTitle() && modified == other.modified && GetComment() == other.GetComment() && duration == other.duration && GetKeywords() == other.GetKeywords() && glyph == other.glyph && fillColor == other.fillColor && secondPosition == other.secondPosition && position == other.position && flags == other.flags && width == other.width && height == other.height && sourceKind == other.sourceKind && ArrayHelper2.ArrayEquals<uint>(offsets, other.offsets) && transform == other.transform && ArrayHelper2.ArrayEquals<ushort>(tagIds, other.tagIds) && ArrayHelper2.ArrayEquals(rawData, other.rawData);
    }

    /// <summary>
    /// Folds fields into a running value that starts at 17, using num = 23 * num + hash and taking
    /// each field's lock for its read. Null fields add nothing, and arrays are folded element by
    /// element. Example: order 495 gives 23 * 17 + 495 = 886 as the first step. In an unchecked
    /// context, overflow wraps instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        int num = 17;
        num = 23 * num + order.GetHashCode();
        object obj = authorLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (author != null)
            {
                num = 23 * num + author.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = titleLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (title != null)
            {
                num = 23 * num + title.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = modifiedLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (modified != null)
            {
                num = 23 * num + modified.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = commentLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (comment != null)
            {
                num = 23 * num + comment.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = durationLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (duration != null)
            {
                num = 23 * num + duration.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        // keywords and glyph are hashed together under glyphLock, the lock their accessors share.
        obj = glyphLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (keywords != null)
            {
                num = 23 * num + keywords.GetHashCode();
            }
            if (glyph != null)
            {
                num = 23 * num + glyph.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = fillColorLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (fillColor != null)
            {
                num = 23 * num + fillColor.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = secondPositionLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (secondPosition != null)
            {
                num = 23 * num + secondPosition.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = positionLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (position != null)
            {
                num = 23 * num + position.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        // These value fields are hashed without a lock, just as their accessors read them.
        num = 23 * num + flags.GetHashCode();
        num = 23 * num + width.GetHashCode();
        num = 23 * num + height.GetHashCode();
        num = 23 * num + sourceKind.GetHashCode();
        obj = offsetsLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (offsets != null)
            {
                // An empty array and a null array both leave num unchanged, so they hash alike,
                // while EqualsState decides whether they are equal.
                for (int i = 0; i < offsets.Length; i++)
                {
                    num = 23 * num + offsets[i].GetHashCode();
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = transformLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (transform != null)
            {
                num = 23 * num + transform.GetHashCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = tagIdsLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (tagIds != null)
            {
                for (int j = 0; j < tagIds.Length; j++)
                {
                    num = 23 * num + tagIds[j].GetHashCode();
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = rawDataLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (rawData != null)
            {
                for (int k = 0; k < rawData.Length; k++)
                {
                    num = 23 * num + rawData[k].GetHashCode();
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        return num;
    }

    /// <summary>
    /// The copy starts from a freshly constructed instance, so any field not overwritten keeps its
    /// constructor default. The source is read one lock at a time, and the new instance needs no
    /// locking because no other thread can reach it yet.
    /// </summary>
    public PropertyBag4 CreateCopy()
    {
        // Fields that can be cleared are set to null in the new instance when they are null in
        // the source, so a cleared author comes back as null.
        PropertyBag4 result = new PropertyBag4();
        result.order = order;
        object obj = authorLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result.author = null;
            if (author != null)
            {
                result.author = author.Duplicate();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = titleLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            // title, both positions, the arrays and transform are copied only when non-null.
            // Otherwise the copy keeps the constructor's value: a new PaddedText,
            // UShortFraction.Zero, or null for the arrays and transform.
            if (title != null)
            {
                result.title = title.CloneValue();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = modifiedLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result.modified = null;
            if (modified != null)
            {
                result.modified = modified.CloneRecord();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = commentLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result.comment = null;
            if (comment != null)
            {
                result.comment = comment.Duplicate();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = durationLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result.duration = null;
            if (duration != null)
            {
                result.duration = duration.Copy();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = glyphLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result.keywords = null;
            if (keywords != null)
            {
                result.keywords = keywords.Duplicate();
            }
            result.glyph = null;
            if (glyph != null)
            {
                result.glyph = glyph.CloneCode();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = fillColorLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            result.fillColor = null;
            if (fillColor != null)
            {
                result.fillColor = fillColor.Clone();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = secondPositionLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (secondPosition != null)
            {
                result.secondPosition = secondPosition.Copy();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = positionLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (position != null)
            {
                result.position = position.Copy();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        result.flags = flags;
        result.width = width;
        result.height = height;
        result.sourceKind = sourceKind;
        obj = offsetsLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (offsets != null)
            {
                // Clone makes a new array, and its elements are value types, so the copy is
                // independent of the source.
                result.offsets = (uint[])offsets.Clone();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = transformLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (transform != null)
            {
                // Round-trips through ToBytes into a new BinaryKeyValue, so the copy does not
                // share an instance with the source.
                result.transform = new BinaryKeyValue(transform.ToBytes());
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = tagIdsLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (tagIds != null)
            {
                result.tagIds = (ushort[])tagIds.Clone();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = rawDataLock;
        lockTaken = false;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (rawData != null)
            {
                result.rawData = (byte[])rawData.Clone();
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        return result;
    }

    /// <summary>
    /// Fills every cleared field with a default and stores that default back into this instance
    /// before reading its bytes, so calling this changes what the getters return afterwards. The
    /// results are packed by BinaryPacker.PackBytes in a fixed order: order, author, title,
    /// modified, comment, duration, keywords, glyph, fillColor, secondPosition, position, flags,
    /// width, height, sourceKind, rawData.
    /// </summary>
    public byte[] SerializeState()
    {
        object obj = authorLock;
        bool lockTaken = false;
        byte[] authorBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (author == null)
            {
                author = new FixedAsciiString(authorLength, true);
            }
            authorBytes = author.ToBytes();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = titleLock;
        lockTaken = false;
        byte[] titleBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (title == null)
            {
                title = new PaddedText();
            }
            titleBytes = title.ToBytes();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = modifiedLock;
        lockTaken = false;
        byte[] modifiedBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (modified == null)
            {
                // Example: with modified cleared, GetModified returns null before this call and
                // the call-time UTC timestamp after it.
                modified = new TimeStamp(DateTime.UtcNow);
            }
            modifiedBytes = modified.ToBytes();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = commentLock;
        lockTaken = false;
        byte[] commentBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (comment == null)
            {
                comment = new FixedAsciiString(commentLength, true);
            }
            commentBytes = comment.ToBytes();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = durationLock;
        lockTaken = false;
        byte[] durationBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (duration == null)
            {
                duration = new TimeCode();
            }
            durationBytes = duration.ToBytes();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = glyphLock;
        lockTaken = false;
        byte[] keywordsBytes;
        byte[] glyphBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (keywords == null)
            {
                keywords = new FixedAsciiString(keywordsLength, true);
            }
            if (glyph == null)
            {
                glyph = new LayerCode();
            }
            // Both byte arrays come from one hold of glyphLock, the lock that the keywords and
            // glyph accessors share.
            keywordsBytes = keywords.ToBytes();
            glyphBytes = glyph.ToBytes();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = fillColorLock;
        lockTaken = false;
        byte[] fillColorBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (fillColor == null)
            {
                fillColor = new ByteColor();
            }
            fillColorBytes = fillColor.ToBytes();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = secondPositionLock;
        lockTaken = false;
        byte[] secondPositionBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (secondPosition == null)
            {
                secondPosition = new UShortFraction(0, 0);
            }
            secondPositionBytes = secondPosition.Serialize();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        obj = positionLock;
        lockTaken = false;
        byte[] positionBytes;
        try
        {
            Monitor.Enter(obj, ref lockTaken);
            if (position == null)
            {
                position = new UShortFraction(0, 0);
            }
            positionBytes = position.Serialize();
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(obj);
            }
        }
        // sourceKind is cast to byte, so the packed form keeps its low eight bits. rawData goes in
        // as stored and may be null.
        return BinaryPacker.PackBytes(new object[] { order, authorBytes, titleBytes, modifiedBytes, commentBytes, durationBytes, keywordsBytes, glyphBytes, fillColorBytes, secondPositionBytes, positionBytes, flags, width, height, (byte)sourceKind, rawData });
    }

    /// <summary>
    /// This explicit ICloneable implementation is reachable only through an ICloneable reference
    /// and returns the same deep copy as CreateCopy.
    /// </summary>
    object ICloneable.Clone()
    {
        return CreateCopy();
    }
}
