/// <summary>
/// Builds typed value descriptors from integer codes. ClassifyCode sorts a code into a DataTypeCode
/// by numeric range, KindForTypeCode folds that category into an AttributeKind, and
/// CreateColumnOfKind creates the matching property class. Every other Create* helper ends in
/// CreateColumn and then may set a value, the Optional flag or SubClassName, or add the descriptor
/// to a DxfObject under a name. A code that falls in no listed range becomes AttributeKind.None,
/// and building a descriptor for it throws.
/// </summary>
[Tag]
internal sealed class ColumnFactory
{
    /// <summary>
    /// Creates the descriptor, stores the CadAttribute on it through SetValue, and only then sets
    /// SubClassName, so the name is applied after the value.
    /// </summary>
    public static ValueDescriptorBase CreateColumnWithConverter(CadGroupCode debuggingBlockType, CadAttribute debuggingBlock, string subClassName)
    {
        var noteEntryInfo = CreateColumnWithConverterFromCode((int)debuggingBlockType, debuggingBlock);
        noteEntryInfo.SubClassName = subClassName;
        return noteEntryInfo;
    }

    /// <summary>
    /// Works like CreateColumnWithConverter but takes an arbitrary object as the value, routed
    /// through CreateColumnWithValueFromCode.
    /// </summary>
    public static ValueDescriptorBase CreateColumnWithDefault(CadGroupCode debuggingBlockType, object debuggingBlock, string subClassName)
    {
        var noteEntryInfo = CreateColumnWithValueFromCode((int)debuggingBlockType, debuggingBlock);
        noteEntryInfo.SubClassName = subClassName;
        return noteEntryInfo;
    }

    /// <summary>
    /// Sets both Optional and SubClassName on a fresh descriptor; CreateOptionalColumn below does
    /// the same without the subclass name.
    /// </summary>
    public static ValueDescriptorBase CreateOptionalColumnNamed(CadGroupCode debuggingBlockType, AttributeFlag optional, string subClassName)
    {
        var noteEntryInfo = CreateColumn(debuggingBlockType);
        noteEntryInfo.Optional = optional;
        noteEntryInfo.SubClassName = subClassName;
        return noteEntryInfo;
    }

    public static ValueDescriptorBase CreateOptionalColumn(CadGroupCode debuggingBlockType, AttributeFlag optional)
    {
        var noteEntryInfo = CreateColumn(debuggingBlockType);
        noteEntryInfo.Optional = optional;
        return noteEntryInfo;
    }

    /// <summary>
    /// The instance handed to collection.AddEntry under name is the same one returned, so later
    /// changes by the caller affect the registered entry.
    /// </summary>
    public static ValueDescriptorBase CreateAndRegisterColumn(CadGroupCode debuggingBlockType, DxfObject collection, string name)
    {
        var noteEntryInfo = CreateColumn(debuggingBlockType);
        collection.AddEntry(name, noteEntryInfo);
        return noteEntryInfo;
    }

    /// <summary>
    /// Example: code 70 lies in 60–79, so ClassifyCode gives Int16, KindForTypeCode gives Short,
    /// and a ShortProperty for code 70 is returned.
    /// </summary>
    public static ValueDescriptorBase CreateColumn(CadGroupCode debuggingBlockType)
    {
        var tagBlock = KindForCode((int)debuggingBlockType);
        return CreateColumnOfKind(debuggingBlockType, tagBlock);
    }

    public static ValueDescriptorBase CreateColumnFromCode(int blockType)
    {
        var debuggingBlockType = blockType;
        return CreateColumn((CadGroupCode)debuggingBlockType);
    }

    public static ValueDescriptorBase CreateColumnWithConverterFromCode(int blockType, CadAttribute debuggingBlock)
    {
        var debuggingBlockType = blockType;
        var noteEntryInfo = CreateColumn((CadGroupCode)debuggingBlockType);
        // The same integer is cast back to CadGroupCode, so the value is set against the code the
        // descriptor was built for.
        noteEntryInfo.SetValue((CadGroupCode)blockType, debuggingBlock);
        return noteEntryInfo;
    }

    public static ValueDescriptorBase CreateColumnWithValueFromCode(int blockType, object debuggingBlock)
    {
        var debuggingBlockType = blockType;
        var noteEntryInfo = CreateColumn((CadGroupCode)debuggingBlockType);
        noteEntryInfo.SetValue((CadGroupCode)blockType, debuggingBlock);
        return noteEntryInfo;
    }

    /// <summary>
    /// Each AttributeKind maps to one concrete class, and the code is passed through unchanged;
    /// AttributeKind.None, which KindForCode yields for an unclassified code such as 101, reaches
    /// default and throws ArgumentOutOfRangeException.
    /// </summary>
    public static ValueDescriptorBase CreateColumnOfKind(CadGroupCode debuggingBlockType, AttributeKind tagBlockType)
    {
        switch (tagBlockType)
        {
            case AttributeKind.Bool:
                return new BoolProperty(debuggingBlockType);
            case AttributeKind.Short:
                return new ShortProperty(debuggingBlockType);
            case AttributeKind.Int:
                return new IntProperty(debuggingBlockType);
            case AttributeKind.Handle:
                return new HandleReference(debuggingBlockType);
            case AttributeKind.Double:
                return new DoubleProperty(debuggingBlockType);
            case AttributeKind.String:
                return new StringProperty(debuggingBlockType);
            case AttributeKind.Binary:
                return new BinaryAttribute(debuggingBlockType);
            default:
                throw new System.ArgumentOutOfRangeException("tagBlockType", "Debugging block available but type is not DebuggingBlockAvailable");
        }
    }

    /// <summary>
    /// All bounds are inclusive and no two ranges overlap, so the order of the checks does not
    /// change the result. Example: 1071 is matched on its own as Int32, while 1060–1070 are Int16.
    /// Gaps such as 101, 103–104 and 150–159 fall through to Unknown.
    /// </summary>
    public static DataTypeCode ClassifyCode(int tagId)
    {
        if ((0 <= tagId && tagId <= 9) || (1000 <= tagId && tagId <= 1009))
        {
            return DataTypeCode.String;
        }

        if (10 <= tagId && tagId <= 39)
        {
            return DataTypeCode.Point;
        }

        if ((40 <= tagId && tagId <= 59) || (110 <= tagId && tagId <= 139) || (210 <= tagId && tagId <= 239) || (460 <= tagId && tagId <= 469) || (1010 <= tagId && tagId <= 1059))
        {
            return DataTypeCode.Double;
        }

        if ((60 <= tagId && tagId <= 79) || (170 <= tagId && tagId <= 179) || (270 <= tagId && tagId <= 289) || (370 <= tagId && tagId <= 389) || (400 <= tagId && tagId <= 409) || (1060 <= tagId && tagId <= 1070))
        {
            return DataTypeCode.Int16;
        }

        if ((90 <= tagId && tagId <= 99) || (420 <= tagId && tagId <= 429) || (440 <= tagId && tagId <= 449) || tagId == 1071)
        {
            return DataTypeCode.Int32;
        }

        if (tagId == 100 || tagId == 102)
        {
            return DataTypeCode.ControlString;
        }

        if (tagId == 105 || (320 <= tagId && tagId <= 329) || (390 <= tagId && tagId <= 399) || (480 <= tagId && tagId <= 481))
        {
            return DataTypeCode.HexHandle;
        }

        if (140 <= tagId && tagId <= 149)
        {
            return DataTypeCode.DoubleScalar;
        }

        if (160 <= tagId && tagId <= 169)
        {
            return DataTypeCode.Int64;
        }

        if (290 <= tagId && tagId <= 299)
        {
            return DataTypeCode.Boolean;
        }

        if (300 <= tagId && tagId <= 309)
        {
            return DataTypeCode.Text;
        }

        if (310 <= tagId && tagId <= 319)
        {
            return DataTypeCode.BinaryChunk;
        }

        if (330 <= tagId && tagId <= 369)
        {
            return DataTypeCode.ObjectHandle;
        }

        if ((410 <= tagId && tagId <= 419) || (430 <= tagId && tagId <= 439) || (470 <= tagId && tagId <= 479))
        {
            return DataTypeCode.ExtendedString;
        }

        if (450 <= tagId && tagId <= 459)
        {
            return DataTypeCode.Long;
        }

        if (tagId == 999)
        {
            return DataTypeCode.Comment;
        }

        // Reached by negative codes, by codes above 1071 other than none, and by every gap between
        // the listed ranges.
        return DataTypeCode.Unknown;
    }

    /// <summary>
    /// Several categories share one kind: Point, Double and DoubleScalar all become Double, both
    /// HexHandle and ObjectHandle become String, Long becomes Int, and Int64 maps to Handle.
    /// </summary>
    public static AttributeKind KindForTypeCode(DataTypeCode mediaFormat)
    {
        switch (mediaFormat)
        {
            case DataTypeCode.String:
            case DataTypeCode.ControlString:
            case DataTypeCode.HexHandle:
            case DataTypeCode.Text:
            case DataTypeCode.ExtendedString:
            case DataTypeCode.Comment:
            case DataTypeCode.ObjectHandle:
                return AttributeKind.String;
            case DataTypeCode.BinaryChunk:
                return AttributeKind.Binary;
            case DataTypeCode.Boolean:
                return AttributeKind.Bool;
            case DataTypeCode.Point:
            case DataTypeCode.Double:
            case DataTypeCode.DoubleScalar:
                return AttributeKind.Double;
            case DataTypeCode.Int16:
                return AttributeKind.Short;
            case DataTypeCode.Int32:
            case DataTypeCode.Long:
                return AttributeKind.Int;
            case DataTypeCode.Int64:
                return AttributeKind.Handle;
            // Unknown and any unlisted category both give None, which CreateColumnOfKind rejects.
            case DataTypeCode.Unknown:
                return AttributeKind.None;
            default:
                return AttributeKind.None;
        }
    }

    /// <summary>
    /// Example: 160 classifies as Int64, which maps to Handle, so CreateColumn would build a
    /// HandleReference.
    /// </summary>
    public static AttributeKind KindForCode(int tagId)
    {
        var tagId2 = tagId;
        var tagBlockType = KindForTypeCode(ClassifyCode(tagId2));
        return tagBlockType;
    }
}
