/*
 * Keeps a text value in a fixed 324-byte ASCII block of four 80-character lines, each followed by
 * one separator byte, along with the character that pads the unused space. PaddedText parses such
 * a block in its byte constructor and rebuilds one in EncodeBytes, which ToBytes, ToString and
 * ToFormattedString all go through, while equality and hashing use both the text and the pad
 * character. Alongside it sit an adapter that forwards render settings to a gradient-overlay
 * effect, an entity that only sets its object type, a dimension entity that creates its attribute
 * entries in its constructor, and an ellipse entity that writes its DXF group codes.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// Both stateful fields, text and padChar, are readonly and assigned only in constructors, so an
/// instance never changes after construction and copies may share one string.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class PaddedText : System.ICloneable
{
    /// <summary>
    /// Leaves the field initializers in place: empty text and FixedAsciiString.NullChar as the pad
    /// character.
    /// </summary>
    public PaddedText()
    {
    }
    /// <summary>
    /// A null value is stored as empty text, so EncodeBytes, which reads value.Length, gets a
    /// string through ToBytes. Text longer than 320 characters is kept whole here, but EncodeBytes
    /// writes only its first 320.
    /// </summary>
    [DefaultConstructor]
    public PaddedText(string value, char fill = '\0')
    {
        if (value == null)
        {
            text = string.Empty;
        }
        else
        {
            text = value;
        }
        padChar = fill;
    }
    /// <summary>
    /// Parses a block in the layout EncodeBytes produces. The readonly offset and length fields get
    /// their initializers before this body runs, so they can be used below.
    /// </summary>
    public PaddedText(byte[] data)
    {
        if (data == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522760337));
        }
        int expectedLength;
        // Exactly 324 bytes, four lines of 81, are required, and any other length is rejected
        // before anything is read.
        if (data.Length != 324)
        {
            string paramName = StringTable.GetString(1522760346);
            string message = StringTable.GetString(1522760335);
            expectedLength = 324;
            throw new System.ArgumentOutOfRangeException(paramName, message + expectedLength.ToString() + StringTable.GetString(1522932884));
        }
        // Offsets 0, 81, 162 and 243, each read for 80 bytes, take bytes 0-79, 81-160, 162-241 and
        // 243-322. The separator bytes 80, 161, 242 and 323 are skipped, and the four parts join
        // into one 320-character string.
        string value = System.Text.Encoding.ASCII.GetString(data, firstLineOffset, lineLength);
        value += System.Text.Encoding.ASCII.GetString(data, secondLineOffset, lineLength);
        value += System.Text.Encoding.ASCII.GetString(data, thirdLineOffset, lineLength);
        value += System.Text.Encoding.ASCII.GetString(data, fourthLineOffset, lineLength);
        // Only '\0' or ' ' as the final character marks padding: it becomes padChar and every
        // trailing copy is trimmed. For example, "AB" followed by 318 spaces gives text "AB" with
        // padChar ' '. An all-space block gives empty text, and spaces that ended the text itself
        // are trimmed as well.
        char lastChar = value[value.Length - 1];
        if (lastChar == 0 || lastChar == ' ')
        {
            padChar = value[value.Length - 1];
            text = value.TrimEnd(value[value.Length - 1]);
            return;
        }
        // Any other final character means there is no padding: all 320 characters are kept and
        // padChar keeps its field initializer.
        text = value;
    }

    public char GetPadChar()
    {
        return padChar;
    }
    public string GetText()
    {
        return text;
    }
    
    #region == !=
    /// <summary>
    ///     == operator.
    /// </summary>
    /// <param name="left">
    ///     first object to compare.
    /// </param>
    /// <param name="right">
    ///     second object to compare.
    /// </param>
    /// <returns>
    ///     true - if the two objects are equal.
    /// </returns>
    public static bool operator ==(PaddedText left, PaddedText right)
    {
        // The object casts compare references without calling this operator again, which would
        // recurse. Two nulls are equal, exactly one null is unequal, and only two non-null
        // instances reach IsEqualTo.
        if ((object)left == null)
        {
            return ((object)right == null);
        }

        if ((object)right == null)
        {
            return ((object)left == null);
        }

        return left.IsEqualTo(right);
    }

    /// <summary>
    ///     != operator.
    /// </summary>
    /// <param name="left">
    ///     first object to compare.
    /// </param>
    /// <param name="right">
    ///     second object to compare.
    /// </param>
    /// <returns>
    ///     true - if the two objects are not equal.
    /// </returns>
    public static bool operator !=(PaddedText left, PaddedText right)
    {
        // Defined as the negation of ==, so the null handling there applies here as well.
        return !(left == right);
    }
    #endregion
    /// <summary>
    /// Builds the 324-character block from its arguments and reads no instance state except
    /// lineStride, so it can encode any string, not only this instance's text. value must not be
    /// null, since its Length is read.
    /// </summary>
    public byte[] EncodeBytes(string value, char fill)
    {
        int index;
        char[] chars;
        int sourceIndex;
        char current;
        // 82 is lineStride + 1, so (index + 82) % 81 equals (index + 1) % 81. It is zero exactly
        // at indices 80, 161, 242 and 323, the last byte of each line.
        int lineShift = 82;
        chars = new char[324];
        for (index = 0; index < chars.Length; index++)
        {
            if ((index + lineShift) % lineStride == 0)
            {
                chars[index] = FixedAsciiString.TerminatorChar;
            }
            else
            {
                // Subtracting one for each separator already passed maps the other 320 indices
                // onto value in order: index 79 reads value[79], index 81 reads value[80], index
                // 162 reads value[160] and index 322 reads value[319].
                sourceIndex = index - index / lineStride;
                // Positions past the end of value get fill, and characters beyond value[319] are
                // never read, so longer text is cut off. With value "AB" and fill ' ', indices
                // 2-79 and every later non-separator index hold spaces.
                if (sourceIndex < value.Length)
                {
                    current = value[sourceIndex];
                }
                else
                {
                    current = fill;
                }

                chars[index] = current;
            }
        }

        // The result has one byte per character, so it is the 324 bytes the byte constructor
        // accepts. The ASCII encoding replaces characters outside its range instead of throwing.
        return System.Text.Encoding.ASCII.GetBytes(chars);
    }

    public override bool Equals(object obj)
    {
        // The is test rejects null and other types, so IsEqualTo never receives null from here.
        return obj is PaddedText && IsEqualTo((PaddedText)obj);
    }

    /// <summary>
    ///     Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">
    ///     The object to compare with the current object.
    /// </param>
    /// <returns>
    ///     true if the current object is equal to the <paramref name="other" /> parameter;
    ///     otherwise, false.
    /// </returns>
    public bool IsEqualTo(PaddedText other)
    {
        // other must not be null. String == compares ordinally, and the pad character counts too:
        // "AB" with padChar ' ' differs from "AB" with padChar '\0'.
        return text == other.text && padChar == other.padChar;
    }

    public override int GetHashCode()
    {
        // Hashes exactly the two fields IsEqualTo compares, so instances equal there get equal
        // hashes. text is folded in first, then padChar.
        int hash = 17;
        if (text != null)
        {
            hash = hash * 23 + text.GetHashCode();
        }

        hash = hash * 23 + padChar.GetHashCode();
        return hash;
    }

    public PaddedText CloneValue()
    {
        // Strings are immutable, so giving the same text to the two-argument constructor yields a
        // separate instance that is equal to this one under IsEqualTo.
        return new PaddedText(text, padChar);
    }

    public string ToFormattedString()
    {
        // Starts from the whole 324-character block, with separators and fill included.
        string formatted = System.Text.Encoding.ASCII.GetString(ToBytes());
        for (int line = 1; line < 4; line++)
        {
            formatted = formatted.Insert((lineLength + 1) * line + line - 1, StringTable.GetString(1522931367));
        }

        // Every occurrence of a second table string is removed, and then trailing '\n' characters
        // are trimmed.
        return formatted.Replace(StringTable.GetString(1523033245), string.Empty).TrimEnd('\n');
    }

    public byte[] ToBytes()
    {
        // Re-encodes from the current text and pad character on every call, and nothing is cached.
        return EncodeBytes(GetText(), GetPadChar());
    }

    public override string ToString()
    {
        // TrimEnd removes only a trailing run, so the terminator at index 323 goes first and the
        // trailing padChar run goes next. When padChar differs from the terminator, the separator
        // at index 242 stops the second trim, and the padding of earlier lines stays in place.
        // Text "AB" with fill ' ' then yields 243 characters ending at that separator.
        return System.Text.Encoding.ASCII.GetString(ToBytes()).TrimEnd(FixedAsciiString.TerminatorChar).TrimEnd(padChar);
    }

    /// <summary>
    /// Explicit implementation, so code holding a PaddedText sees the typed CloneValue, while
    /// ICloneable callers still get the same copy.
    /// </summary>
    object System.ICloneable.Clone()
    {
        return CloneValue();
    }

    /// <summary>
    /// Pad character used when encoding. The byte constructor sets it from the block's last
    /// character, and equality and hashing include it.
    /// </summary>
    [Serialized]
    private readonly char padChar = FixedAsciiString.NullChar;

    /// <summary>
    /// Text without its padding, at most 320 characters when read from bytes.
    /// </summary>
    [Serialized]
    private readonly string text = string.Empty;

    /// <summary>
    /// This field has no initializer, so the first line starts at offset 0. The offsets step by
    /// lineStride, leaving one separator byte after each 80-character line, and together with
    /// lineLength they must match the 324-byte size and the lineShift used in EncodeBytes.
    /// </summary>
    private readonly int firstLineOffset;

    private readonly int secondLineOffset = 81;

    private readonly int thirdLineOffset = 162;

    private readonly int fourthLineOffset = 243;

    private readonly int lineLength = 80;

    private readonly int lineStride = 81;
}

/// <summary>
/// Presents a gradient-overlay effect as IRenderSettings and keeps only the effect reference. Every
/// setter therefore writes straight into that effect, and every getter reads its current value.
/// </summary>
[Label]
internal sealed class GradientOverlayAdapter : IRenderSettings
{
    private GradientOverlayEffect effect;

    internal GradientOverlayAdapter(IBitmapRenderer renderer)
    {
        // The tag is checked before the cast so that only renderers tagged GradientOverlay are
        // accepted. Any other renderer gets an exception with a table message.
        if (renderer.GetTag() != LayerEffect.GradientOverlay)
        {
            throw new System.Exception(StringTable.GetString(1522725406));
        }

        effect = (GradientOverlayEffect)renderer;
    }

    /// <summary>
    /// Paint reads and writes the effect's layers object itself.
    /// </summary>
    public GradientBrush3 GetPaint()
    {
        return effect.GetLayers();
    }

    public void SetPaint(GradientBrush3 paint)
    {
        effect.SetLayers(paint);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public BlendMode GetQuality()
    {
        return effect.GetQuality();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetQuality(BlendMode quality)
    {
        effect.SetQuality(quality);
    }

    /// <summary>
    /// The Enabled pair maps to the effect's UseAntialias value.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool GetEnabled()
    {
        return effect.GetUseAntialias();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetEnabled(bool enabled)
    {
        effect.SetUseAntialias(enabled);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte GetOpacity()
    {
        return effect.GetOpacity();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOpacity(byte opacity)
    {
        effect.SetOpacity(opacity);
    }
}

/// <summary>
/// Adds nothing to CadEntity8 except setting the object type to OBJECT_PTR at construction.
/// </summary>
[Label]
internal sealed class ObjectPointerEntity : CadEntity8
{
    public ObjectPointerEntity()
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.OBJECT_PTR);
    }
}

/// <summary>
/// Creates all of its attribute entries in the constructor and then exposes each one through a
/// getter and setter pair. Several pairs read fields that the constructor assigns directly instead
/// of through the setter.
/// </summary>
[Label]
internal sealed class DimensionEntity2 : CadEntityWithHandles
{
    private CadPoint2D firstPoint;
    private CadPoint2D secondPoint;
    private CadPoint2D thirdPoint;
    private CadPoint2D fourthPoint;
    private CadPoint2D fifthPoint;
    private CadPoint2D sixthPoint;
    private CadPoint firstVector;
    private CadPoint secondVector;
    private CadPoint thirdVector;
    private CadPoint fourthVector;
    private CadPoint fifthVector;
    private bool isEnabled;

    public DimensionEntity2()
    {
        // One table string is fetched once and passed to every aseg and SaveTo call below, so all
        // entries receive the same name.
        string name = StringTable.GetString(1522672091);
        isEnabled = true;
        // Each aseg result is cast to the entry type its field holds, so a result of another type
        // fails here with an InvalidCastException.
        SetHandleC((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad002, this, name));
        citm = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad073, this, name);
        citt = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad075, this, name);
        citu = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad077, this, name);
        citv = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad078, this, name);
        ciuu = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad065, this, name);
        ciut = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad060, this, name);
        CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad1001, this, name);
        CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad1070, this, name);
        SetDataValueC((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, this, name));
        // Each point is stored through its setter before SaveTo is called on the getter's result.
        // The order matters, because calling SaveTo first would act on a field that is still null.
        SetFirstPoint(new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020));
        GetFirstPoint().SaveTo(name, this);
        SetSecondPoint(new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021));
        GetSecondPoint().SaveTo(name, this);
        SetThirdPoint(new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad012, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad022));
        GetThirdPoint().SaveTo(name, this);
        SetFourthPoint(new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023));
        GetFourthPoint().SaveTo(name, this);
        SetFifthPoint(new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad014, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad024));
        GetFifthPoint().SaveTo(name, this);
        SetSixthPoint(new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad015, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad025));
        GetSixthPoint().SaveTo(name, this);
        // Vectors take three attribute codes, with each code 10 above the one before, as in
        // Cad016, Cad026 and Cad036.
        SetFirstVector(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad016, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad026, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad036));
        GetFirstVector().SaveTo(name, this);
        SetSecondVector(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad017, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad027, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad037));
        GetSecondVector().SaveTo(name, this);
        ciuq = (CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad045, this, name);
        SetReferenceB((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad042, this, name));
        SetReferenceD((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad043, this, name));
        SetReferenceE((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad044, this, name));
        SetReferenceF((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, this, name));
        citi = (CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, this, name);
        SetReferenceG((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad050, this, name));
        SetReferenceH((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad051, this, name));
        SetDataValueD((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad072, this, name));
        cits = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad076, this, name);
        // These two lists start empty, and the constructor adds no entries to them.
        ciur = new System.Collections.Generic.List<CadStringEntry>();
        cius = new System.Collections.Generic.List<CadStringEntry>();
        SetHandleD((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001, this, name));
        SetDataValueH((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad281, this, name));
        SetDataValueI((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071, this, name));
        SetDataValueJ((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad074, this, name));
        SetThirdVector(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad110, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad120, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad130));
        GetThirdVector().SaveTo(name, this);
        SetFourthVector(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad111, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad121, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad131));
        GetFourthVector().SaveTo(name, this);
        SetFifthVector(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad112, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad122, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad132));
        GetFifthVector().SaveTo(name, this);
        SetHandleE((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad345, this, name));
        SetHandleF((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad346, this, name));
        SetDataValueN((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad079, this, name));
        SetReferenceI((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad146, this, name));
        SetDataValueO((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad170, this, name));
        SetDataValueP((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad061, this, name));
        SetHandleG((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad332, this, name));
        SetHandleH((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad333, this, name));
        SetHandleI((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad348, this, name));
        SetFlagValue((CadBoolEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad292, this, name));
        SetDataValueQ((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad282, this, name));
        SetReferenceK((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad141, this, name));
        SetReferenceJ((CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad142, this, name));
        SetDataValueR((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad063, this, name));
        SetExtraValue((CadInt32EntityProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad421, this, name));
        SetHandleJ((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad431, this, name));
        ciuv = (CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad361, this, name);
    }
    /// <summary>
    /// Accessors map to fields and attribute codes as follows: EntityHandle is ciuv (Cad361),
    /// DataValueA is ciuu (Cad065), DataValueB is ciut (Cad060), ReferenceA is ciuq (Cad045),
    /// ReferenceC is citi (Cad041), DataValueE is citm (Cad073), DataValueF is cits (Cad076),
    /// DataValueK is citt (Cad075), DataValueL is citu (Cad077) and DataValueM is citv (Cad078).
    /// The constructor sets all of these fields directly, not through their setters.
    /// </summary>
    public CadStringEntry GetEntityHandle()
    {
        return ciuv;
    }

    public void SetEntityHandle(CadStringEntry value)
    {
        ciuv = value;
    }
    public CadShortEntry GetDataValueA()
    {
        return ciuu;
    }

    public void SetDataValueA(CadShortEntry value)
    {
        ciuu = value;
    }
    public CadShortEntry GetDataValueB()
    {
        return ciut;
    }

    public void SetDataValueB(CadShortEntry value)
    {
        ciut = value;
    }
    /// <summary>
    /// Returns the list itself, not a copy, as GetHandleListB also does, so callers that add to it
    /// change this entity's list.
    /// </summary>
    public System.Collections.Generic.List<CadStringEntry> GetHandleList()
    {
        return ciur;
    }

    public void SetHandleList(System.Collections.Generic.List<CadStringEntry> value)
    {
        ciur = value;
    }
    public System.Collections.Generic.List<CadStringEntry> GetHandleListB()
    {
        return cius;
    }

    public void SetHandleListB(System.Collections.Generic.List<CadStringEntry> value)
    {
        cius = value;
    }
    public CadDoubleProperty GetReferenceA()
    {
        return ciuq;
    }

    public void SetReferenceA(CadDoubleProperty value)
    {
        ciuq = value;
    }
    public CadStringEntry GetHandleC()
    {
        return cisu;
    }

    public void SetHandleC(CadStringEntry value)
    {
        cisu = value;
    }
    public CadShortEntry GetDataValueC()
    {
        return cisv;
    }

    public void SetDataValueC(CadShortEntry value)
    {
        cisv = value;
    }
    public CadPoint2D GetFirstPoint()
    {
        return firstPoint;
    }

    public void SetFirstPoint(CadPoint2D value)
    {
        firstPoint = value;
    }
    public CadPoint2D GetSecondPoint()
    {
        return secondPoint;
    }

    public void SetSecondPoint(CadPoint2D value)
    {
        secondPoint = value;
    }
    public CadPoint2D GetThirdPoint()
    {
        return thirdPoint;
    }

    public void SetThirdPoint(CadPoint2D value)
    {
        thirdPoint = value;
    }
    public CadPoint2D GetFourthPoint()
    {
        return fourthPoint;
    }

    public void SetFourthPoint(CadPoint2D value)
    {
        fourthPoint = value;
    }
    public CadPoint2D GetFifthPoint()
    {
        return fifthPoint;
    }

    public void SetFifthPoint(CadPoint2D value)
    {
        fifthPoint = value;
    }
    public CadPoint2D GetSixthPoint()
    {
        return sixthPoint;
    }

    public void SetSixthPoint(CadPoint2D value)
    {
        sixthPoint = value;
    }
    public CadPoint GetFirstVector()
    {
        return firstVector;
    }

    public void SetFirstVector(CadPoint value)
    {
        firstVector = value;
    }
    public CadPoint GetSecondVector()
    {
        return secondVector;
    }

    public void SetSecondVector(CadPoint value)
    {
        secondVector = value;
    }
    /// <summary>
    /// ReferenceB holds the Cad042 entry, and ReferenceD to ReferenceH hold Cad043, Cad044, Cad040,
    /// Cad050 and Cad051, all set through these setters in the constructor.
    /// </summary>
    public CadDoubleProperty GetReferenceB()
    {
        return cite;
    }

    public void SetReferenceB(CadDoubleProperty value)
    {
        cite = value;
    }
    public CadDoubleProperty GetReferenceC()
    {
        return citi;
    }

    public void SetReferenceC(CadDoubleProperty value)
    {
        citi = value;
    }
    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }
    public CadDoubleProperty GetReferenceD()
    {
        return citf;
    }

    public void SetReferenceD(CadDoubleProperty value)
    {
        citf = value;
    }
    public CadDoubleProperty GetReferenceE()
    {
        return citg;
    }

    public void SetReferenceE(CadDoubleProperty value)
    {
        citg = value;
    }
    public CadDoubleProperty GetReferenceF()
    {
        return cith;
    }

    public void SetReferenceF(CadDoubleProperty value)
    {
        cith = value;
    }
    public CadDoubleProperty GetReferenceG()
    {
        return citj;
    }

    public void SetReferenceG(CadDoubleProperty value)
    {
        citj = value;
    }
    public CadDoubleProperty GetReferenceH()
    {
        return citk;
    }

    public void SetReferenceH(CadDoubleProperty value)
    {
        citk = value;
    }
    public CadShortEntry GetDataValueD()
    {
        return citl;
    }

    public void SetDataValueD(CadShortEntry value)
    {
        citl = value;
    }
    public CadShortEntry GetDataValueE()
    {
        return citm;
    }

    public void SetDataValueE(CadShortEntry value)
    {
        citm = value;
    }
    public CadShortEntry GetDataValueF()
    {
        return cits;
    }

    public void SetDataValueF(CadShortEntry value)
    {
        cits = value;
    }
    public CadShortEntry GetDataValueG()
    {
        return citn;
    }

    public void SetDataValueG(CadShortEntry value)
    {
        citn = value;
    }
    public CadStringEntry GetHandleD()
    {
        return cito;
    }

    public void SetHandleD(CadStringEntry value)
    {
        cito = value;
    }
    public CadShortEntry GetDataValueH()
    {
        return citp;
    }

    public void SetDataValueH(CadShortEntry value)
    {
        citp = value;
    }
    public CadShortEntry GetDataValueI()
    {
        return citq;
    }

    public void SetDataValueI(CadShortEntry value)
    {
        citq = value;
    }
    public CadShortEntry GetDataValueJ()
    {
        return citr;
    }

    public void SetDataValueJ(CadShortEntry value)
    {
        citr = value;
    }
    public CadShortEntry GetDataValueK()
    {
        return citt;
    }

    public void SetDataValueK(CadShortEntry value)
    {
        citt = value;
    }
    public CadShortEntry GetDataValueL()
    {
        return citu;
    }

    public void SetDataValueL(CadShortEntry value)
    {
        citu = value;
    }
    public CadShortEntry GetDataValueM()
    {
        return citv;
    }

    public void SetDataValueM(CadShortEntry value)
    {
        citv = value;
    }
    public CadPoint GetThirdVector()
    {
        return thirdVector;
    }

    public void SetThirdVector(CadPoint value)
    {
        thirdVector = value;
    }
    public CadPoint GetFourthVector()
    {
        return fourthVector;
    }

    public void SetFourthVector(CadPoint value)
    {
        fourthVector = value;
    }
    public CadPoint GetFifthVector()
    {
        return fifthVector;
    }

    public void SetFifthVector(CadPoint value)
    {
        fifthVector = value;
    }
    public CadStringEntry GetHandleE()
    {
        return ciua;
    }

    public void SetHandleE(CadStringEntry value)
    {
        ciua = value;
    }
    public CadStringEntry GetHandleF()
    {
        return ciub;
    }

    public void SetHandleF(CadStringEntry value)
    {
        ciub = value;
    }
    public CadShortEntry GetDataValueN()
    {
        return ciuc;
    }

    public void SetDataValueN(CadShortEntry value)
    {
        ciuc = value;
    }
    public CadDoubleProperty GetReferenceI()
    {
        return ciud;
    }

    public void SetReferenceI(CadDoubleProperty value)
    {
        ciud = value;
    }
    public CadShortEntry GetDataValueO()
    {
        return ciue;
    }

    public void SetDataValueO(CadShortEntry value)
    {
        ciue = value;
    }
    public CadShortEntry GetDataValueP()
    {
        return ciuf;
    }

    public void SetDataValueP(CadShortEntry value)
    {
        ciuf = value;
    }
    public CadStringEntry GetHandleG()
    {
        return ciug;
    }

    public void SetHandleG(CadStringEntry value)
    {
        ciug = value;
    }
    public CadStringEntry GetHandleH()
    {
        return ciuh;
    }

    public void SetHandleH(CadStringEntry value)
    {
        ciuh = value;
    }
    public CadStringEntry GetHandleI()
    {
        return ciui;
    }

    public void SetHandleI(CadStringEntry value)
    {
        ciui = value;
    }
    public CadBoolEntry GetFlagValue()
    {
        return ciuj;
    }

    public void SetFlagValue(CadBoolEntry value)
    {
        ciuj = value;
    }
    public CadShortEntry GetDataValueQ()
    {
        return ciuk;
    }

    public void SetDataValueQ(CadShortEntry value)
    {
        ciuk = value;
    }
    public CadDoubleProperty GetReferenceJ()
    {
        return ciul;
    }

    public void SetReferenceJ(CadDoubleProperty value)
    {
        ciul = value;
    }
    public CadDoubleProperty GetReferenceK()
    {
        return cium;
    }

    public void SetReferenceK(CadDoubleProperty value)
    {
        cium = value;
    }
    public CadShortEntry GetDataValueR()
    {
        return ciun;
    }

    public void SetDataValueR(CadShortEntry value)
    {
        ciun = value;
    }
    public CadInt32EntityProperty GetExtraValue()
    {
        return ciuo;
    }

    public void SetExtraValue(CadInt32EntityProperty value)
    {
        ciuo = value;
    }
    public CadStringEntry GetHandleJ()
    {
        return ciup;
    }

    public void SetHandleJ(CadStringEntry value)
    {
        ciup = value;
    }
    /// <summary>
    /// Double dispatch: the visitor learns the concrete type through the VisitEntity74 overload
    /// called here.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity74(this);
    }
}

/// <summary>
/// An ellipse whose extra state is the Fill2 point and the Width2 number. It defaults to a full
/// turn and writes itself as a DXF ELLIPSE.
/// </summary>
[Label]
internal sealed class EllipseEntity : CadArc2, IRichShape, CadArcEntity, IPathStrokeStyle, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    private CadPoint fill2;
    private double width2;

    public EllipseEntity()
    {
        // Angles 0 and 2π (6.283185307179586) span a full ellipse by default.
        SetStartAngle(0d);
        SetEndAngle(6.283185307179586);
        // Fill2 starts as a new point, so GetLine and WriteBody can read its coordinates before
        // anything sets it.
        SetFill2(new CadPoint());
    }
    [System.Runtime.CompilerServices.SpecialName]
    public CadPoint GetFill2()
    {
        return fill2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFill2(CadPoint value)
    {
        fill2 = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public CadPoint GetLine()
    {
        // Recomputed on each call from Fill2 and Width2, so it follows later changes to either
        // value, and nothing is stored.
        return CadPoint.Cross(GetFill2(), new CadPoint(0, 0, GetWidth2()));
    }
    [System.Runtime.CompilerServices.SpecialName]
    public double GetWidth2()
    {
        return width2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWidth2(double value)
    {
        width2 = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName GetEntityType()
    {
        return SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.ELLIPSE;
    }

    /// <summary>
    /// Writes the shared entity fields first, then the ellipse values in a fixed group-code order,
    /// and finally the extended data from GetHeader.
    /// </summary>
    internal override void WriteBody(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        WriteEntityFields(writer, stream, string.Empty, false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522675361), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        // In the DXF ELLIPSE codes, 10/20/30 carry the center and 11/21/31 the major-axis endpoint
        // relative to it. 210/220/230 carry the extrusion direction, 40 the minor-to-major ratio,
        // and 41/42 the start and end parameters. GetStart, Fill2, GetFill and Width2 are written
        // in those roles.
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, GetStart().GetX(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, GetStart().GetY(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030, GetStart().GetZ(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, GetFill2().GetX(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, GetFill2().GetY(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031, GetFill2().GetZ(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad210, GetFill().GetX(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad220, GetFill().GetY(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad230, GetFill().GetZ(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, GetWidth2(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, GetStartAngle(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad042, GetEndAngle(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteExtendedData(stream, GetHeader());
    }
}
