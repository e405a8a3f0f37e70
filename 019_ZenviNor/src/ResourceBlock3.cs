/*
 * Holds a list of path configurations inside a resource block and keeps them in step with the
 * block's child segments. Reading goes through SetChildren, which finds the first pathComponents
 * group and turns each of its descriptors into a ConfigurationSet2 with ReadConfiguration. Writing
 * goes the other way. SyncDescriptors runs before sizing, before writing and after SetDescriptors,
 * and rebuilds the group's children from the configurations, reusing each known descriptor by
 * identifier and rewriting only dirty ones. Small applier classes pair child names with getters or
 * setters, and ApplyActions runs them while requiring every expected name to be present.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class ResourceBlock3 : ChunkDescriptor
{
    /// <summary>
    /// Maps each configuration identifier to the descriptor block that holds it, so
    /// BuildComponentList can reuse an existing block instead of creating a new one. It is rebuilt
    /// on every sync and cleared by LoadDescriptors.
    /// </summary>
    private Dictionary<Guid, PsdResourceBlock> descriptorMap = new Dictionary<Guid, PsdResourceBlock>();
    /// <summary>
    /// Names of the four corner point descriptors. CreateCornersDescriptor makes one child per
    /// entry, and these names must stay equal to the keys WriteCorners expects, or ApplyActions
    /// throws on a freshly created block.
    /// </summary>
    private static readonly string[] CornerNames;
    /// <summary>
    /// Names of the two coordinate records inside each point. The first holds the horizontal value
    /// and the second the vertical one, matching the keys WritePoint maps.
    /// </summary>
    private static readonly string[] LineShapeNames;
    /// <summary>
    /// Class identity written into the body by WriteBody and given to every descriptor created by
    /// CreateDescriptor, together with className.
    /// </summary>
    private CadName classId;
    private string className;
    /// <summary>
    /// Raw child segments. After a sync, the pathComponents group among them reflects the
    /// configurations.
    /// </summary>
    private ContainerSegment[] children;
    /// <summary>
    /// Null until SetChildren or SetDescriptors runs. While null, SyncDescriptors does nothing and
    /// GetDescriptors throws.
    /// </summary>
    private ConfigurationSet2[] configurations;
    /// <summary>
    /// The group whose children SyncDescriptors replaces. It is the same object held inside
    /// children, so replacing its children changes what WriteBody writes.
    /// </summary>
    private EntityGroup3 componentGroup;
    /// <summary>
    /// Written as the first four big-endian bytes of the body.
    /// </summary>
    private int dataOffset;

    static ResourceBlock3()
    {
        string[] shapes = new string[] { "topLeft", "topRight", "bottomLeft", "bottomRight" };
        CornerNames = shapes;
        string[] lines = new string[] { "lineStartShape", "lineEndShape" };
        LineShapeNames = lines;
    }

    public ResourceBlock3()
    {
        // Default identity. Initialize may be called again later to replace both values.
        Initialize("MakeEmptyFilterPath", new CadName("GG"));
    }

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1987012459;
    }

    public override int GetFlags()
    {
        return 6;
    }

    public int GetDataOffset()
    {
        return dataOffset;
    }

    public void SetDataOffset(int num)
    {
        dataOffset = num;
    }

    /// <summary>
    /// Computes the body length from the same parts WriteBody emits. The leading 8 covers the data
    /// offset and the constant 16. Then come a 4-byte length and two bytes per character of the
    /// class name, the class id, a 4-byte child count and each child's record count, followed by
    /// alignment. With the default 19-character name, the name part is 4 + 38 = 42, giving 50 bytes
    /// before the class id.
    /// </summary>
    public override int GetCrc()
    {
        // Syncing first makes the size include the current configurations rather than stale
        // children.
        SyncDescriptors();
        int length = 8
            + 4 + className.Length * 2
            + classId.GetSize()
            + 4;
        length = AddChildrenSize(length);
        return StreamPaddingHelper.Align(length);
    }

    /// <summary>
    /// Throws until paths have been read from children or set directly. After reading children that
    /// hold no pathComponents group, it returns an empty array rather than throwing.
    /// </summary>
    public ConfigurationSet2[] GetDescriptors()
    {
        if (configurations == null)
        {
            throw new NotSupportedException("Paths is not edited");
        }
        return configurations;
    }

    public void SetDescriptors(ConfigurationSet2[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("VectorMaskSetting.Paths cannot be null.");
        }
        configurations = value;
        // Syncing at once means children and GetCrc reflect the new paths without a separate call.
        // Unlike SetChildren, this keeps the existing descriptor map, so unchanged identifiers
        // reuse their blocks.
        SyncDescriptors();
    }

    internal ContainerSegment[] GetChildren()
    {
        return children;
    }

    internal void SetChildren(ContainerSegment[] value)
    {
        // Children are stored before they are parsed because LoadDescriptors keeps a reference to
        // the group inside this array, so a later sync edits that group in place. The value must
        // not be null, since LoadDescriptors iterates it.
        children = value;
        LoadDescriptors(value);
    }

    /// <summary>
    /// The body follows the header as: data offset, the constant 16, the length-prefixed UTF-16
    /// class name, the class id, the child count and each child in order. Padding is added at the
    /// end.
    /// </summary>
    public override void WriteBody(StreamContainer stream, int options)
    {
        // Syncing before anything is written makes the pathComponents group carry edits made
        // through the configurations.
        SyncDescriptors();
        WriteOwnHeader(stream);
        // Padding is measured from this position, so the header itself is excluded from it.
        long num = stream.Position;
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetDataOffset()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, className);
        classId.WriteTo(stream);
        // A null children array is written as a count of zero with no children.
        ContainerSegment[] segments = GetChildren() ?? new ContainerSegment[0];
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(segments.Length));
        foreach (ContainerSegment type in segments)
        {
            type.Load(stream);
        }
        StreamPaddingHelper.PadStream(stream, num);
    }

    /// <summary>
    /// Sets the values used for the body and for new descriptors. Descriptors already built keep
    /// the values they were created with.
    /// </summary>
    internal void Initialize(string _name, CadName _classID)
    {
        className = _name;
        classId = _classID;
    }

    /// <summary>
    /// Reads one descriptor's children by name into a new configuration. A child whose type does
    /// not match its name throws InvalidCastException. Any unrecognised name sets Loaded, which
    /// later lets WriteConfiguration keep such children instead of throwing. The result is marked
    /// clean, so BuildComponentList leaves the block untouched unless the path is changed.
    /// </summary>
    private static ConfigurationSet2 ReadConfiguration(PsdResourceBlock _descriptor)
    {
        ConfigurationSet2 result = new ConfigurationSet2();
        foreach (ContainerSegment type in _descriptor.GetChildren())
        {
            string description = type.GetHeader().GetString2();
            switch (description)
            {
                case "fillStartsWithAllPixels":
                    result.SetEnabled(((ExtensionBlock)type).GetEnabled());
                    break;
                case "InvertVectorMask":
                    result.SetPriority(((IntegerRecord)type).GetValue());
                    break;
                case "pathList":
                    result.SetSlot(((IntegerRecord)type).GetValue());
                    break;
                case "PathComponents":
                    result.SetScale(((ScaleRecord)type).GetScale());
                    break;
                case "startPoint":
                    result.SetStyle(ReadRectBounds((PsdResourceBlock)type));
                    break;
                case "FillRule":
                    result.SetLayer(ReadRectangleBounds((PsdResourceBlock)type));
                    break;
                case "anchorOffset":
                    result.SetTransform(ReadMatrix((PsdResourceBlock)type));
                    break;
                case "ClipboardRecord":
                    result.SetWeights(ReadCorners((PsdResourceBlock)type));
                    break;
                default:
                    result.SetLoaded(true);
                    break;
            }
        }
        result.SetDirty(false);
        return result;
    }

    private static void EnsureEqual(object ___result, object value)
    {
        if (!object.Equals(___result, value))
        {
            throw new PsdImageException(string.Format("Paths[{0}] is not a {1}!", value, ___result));
        }
    }

    /// <summary>
    /// Reads a five-entry block. Vrsn sets the mode, and localBounds, top, left and bottom fill
    /// Top, Left, Bottom and Right in that order. WriteRectBounds uses the same pairing, so a read
    /// followed by a write keeps every value in its place. All five names must be present or
    /// ApplyActions throws.
    /// </summary>
    private static RectBounds ReadRectBounds(PsdResourceBlock _descriptor)
    {
        FillValueApplier result = new FillValueApplier();
        result.Bounds = new RectBounds();
        string description = _descriptor.GetHeader().GetString2();
        ContainerSegment[] segments = _descriptor.GetChildren();
        Dictionary<string, Action<ContainerSegment>> dictionary = new Dictionary<string, Action<ContainerSegment>>();
        dictionary.Add("Vrsn", result.ApplyName);
        dictionary.Add("localBounds", result.ApplyOpacity);
        dictionary.Add("top", result.ApplyRed);
        dictionary.Add("left", result.ApplyGreen);
        dictionary.Add("bottom", result.ApplyBlue);

        ApplyActions(description, segments, dictionary);
        return result.Bounds;
    }

    /// <summary>
    /// Uses the same scheme as ReadRectBounds, with origin, axis, topRight and bottomLeft mapped to
    /// Left, Top, Right and Bottom. WriteRectangleBounds mirrors this mapping. Each pixel entry
    /// passes through ReadPixelUnit, so any other unit throws NotSupportedException.
    /// </summary>
    private static RectangleBounds ReadRectangleBounds(PsdResourceBlock _descriptor)
    {
        GradientApplier result = new GradientApplier();
        result.Gradient = new RectangleBounds();
        string description = _descriptor.GetHeader().GetString2();
        ContainerSegment[] segments = _descriptor.GetChildren();
        Dictionary<string, Action<ContainerSegment>> dictionary = new Dictionary<string, Action<ContainerSegment>>();
        dictionary.Add("Vrsn", result.ApplyName);
        dictionary.Add("origin", result.ApplyOpacity);
        dictionary.Add("axis", result.ApplyRed);
        dictionary.Add("topRight", result.ApplyGreen);
        dictionary.Add("bottomLeft", result.ApplyBlue);

        ApplyActions(description, segments, dictionary);
        return result.Gradient;
    }

    /// <summary>
    /// Fills eight doubles as four horizontal-vertical pairs in corner order. For example, a
    /// topRight point whose children hold 10 then 20 gives Matrix[2] = 10 and Matrix[3] = 20. Each
    /// corner must be an object with exactly two double children.
    /// </summary>
    private static double[] ReadCorners(PsdResourceBlock _descriptor)
    {
        MatrixFiller result = new MatrixFiller();
        result.Matrix = new double[8];
        string description = _descriptor.GetHeader().GetString2();
        ContainerSegment[] segments = _descriptor.GetChildren();
        Dictionary<string, Action<ContainerSegment>> dictionary = new Dictionary<string, Action<ContainerSegment>>();
        dictionary.Add("topLeft", result.FillFirstPair);
        dictionary.Add("topRight", result.FillSecondPair);
        dictionary.Add("bottomLeft", result.FillThirdPair);
        dictionary.Add("bottomRight", result.FillFourthPair);

        ApplyActions(description, segments, dictionary);
        return result.Matrix;
    }

    /// <summary>
    /// Six double entries fill M11, M12, M21, M22, OffsetX and OffsetY in the order of the keys
    /// below. WriteMatrix writes the same keys from the same members.
    /// </summary>
    private static AffineMatrix5 ReadMatrix(PsdResourceBlock _descriptor)
    {
        TextValueApplier result = new TextValueApplier();
        result.Transform = new AffineMatrix5();
        string description = _descriptor.GetHeader().GetString2();
        ContainerSegment[] segments = _descriptor.GetChildren();
        Dictionary<string, Action<ContainerSegment>> dictionary = new Dictionary<string, Action<ContainerSegment>>();
        dictionary.Add("Vrsn", result.ApplyFirstValue);
        dictionary.Add("NumPts", result.ApplySecondValue);
        dictionary.Add("KnsO", result.ApplyThirdValue);
        dictionary.Add("AntA", result.ApplyFourthValue);
        dictionary.Add("Fl", result.ApplyFifthValue);
        dictionary.Add("PtsP", result.ApplySixthValue);

        ApplyActions(description, segments, dictionary);
        return result.Transform;
    }

    /// <summary>
    /// The cast yields null both for a null segment and for a segment of the wrong type. Testing
    /// the segment itself first tells a missing entry apart from a mistyped one in the error
    /// message.
    /// </summary>
    private static double ReadDouble(ContainerSegment _segment)
    {
        ScaleRecord record = _segment as ScaleRecord;
        if (_segment == null)
        {
            throw new FormatException("Must be a Doub!");
        }
        if (record == null)
        {
            throw new FormatException(_segment.GetHeader().GetString2() + " is not a Doub!");
        }
        return record.GetScale();
    }

    /// <summary>
    /// Writes through ref so MatrixFiller can fill two slots of its array in one call. The first
    /// child is the horizontal value and the second the vertical one, both read by ReadDouble.
    /// </summary>
    private static void ReadPoint(ContainerSegment _segment, ref double _horizontal, ref double _vertical)
    {
        PsdResourceBlock block = _segment as PsdResourceBlock;
        if (_segment == null)
        {
            throw new FormatException("Must be an Obj!");
        }
        if (block == null)
        {
            throw new FormatException(_segment.GetHeader().GetString2() + " is not an Obj!");
        }
        // Exactly two children are required. A null child list or any other count throws before
        // either value is read.
        if (block.GetChildren() == null || block.GetChildren().Length != 2)
        {
            throw new FormatException(_segment.GetHeader().GetString2() + " does not have exactly two children!");
        }
        ContainerSegment first = block.GetChildren()[0];
        ContainerSegment second = block.GetChildren()[1];
        _horizontal = ReadDouble(first);

        _vertical = ReadDouble(second);
    }

    /// <summary>
    /// The cast throws InvalidCastException for a wrong type, which ApplyActions turns into a
    /// PsdImageException naming the entry. Only pixel units are accepted.
    /// </summary>
    private static double ReadPixelUnit(ContainerSegment _segment)
    {
        ParameterRecord record = (ParameterRecord)_segment;
        if (record.GetCurve() != MeasureUnit.Pixels)
        {
            throw new NotSupportedException(record.GetCurve().ToString() + " not supported!");
        }
        return record.GetWidth();
    }

    /// <summary>
    /// Rebuilds a descriptor's children from a configuration, in the order of
    /// ConfigurationSet2.PropertyNames. Each assigned property reuses the existing child of that
    /// name, keeping whatever else it holds, or creates a new one. A known property that exists but
    /// is not assigned is left out. Children with other names are kept at the end only when the
    /// configuration was read with extra entries; otherwise the method throws.
    /// </summary>
    private static void WriteConfiguration(PsdResourceBlock _descriptor, ConfigurationSet2 _path)
    {
        Dictionary<string, ContainerSegment> dictionary = new Dictionary<string, ContainerSegment>(ConfigurationSet2.PropertyNames.Length);
        ContainerSegment[] segments = _descriptor.GetChildren();
        // Child names must be unique, because a repeated name makes Dictionary.Add throw
        // ArgumentException.
        foreach (ContainerSegment type in segments)
        {
            dictionary.Add(type.GetHeader().GetString2(), type);
        }
        List<ContainerSegment> list = new List<ContainerSegment>();
        string[] array = ConfigurationSet2.PropertyNames;
        foreach (string text in array)
        {
            bool flag = dictionary.ContainsKey(text);
            if (_path.IsAssigned(text))
            {
                switch (text)
                {
                    case "fillStartsWithAllPixels":
                    {
                        ExtensionBlock block = flag ? (ExtensionBlock)dictionary[text] : new ExtensionBlock(new CadName(text));
                        block.SetEnabled(_path.GetEnabled());
                        list.Add(block);
                        break;
                    }
                    case "InvertVectorMask":
                    {
                        IntegerRecord record = flag ? (IntegerRecord)dictionary[text] : new IntegerRecord(new CadName(text));
                        record.SetValue(_path.GetPriority());
                        list.Add(record);
                        break;
                    }
                    case "pathList":
                    {
                        IntegerRecord record = flag ? (IntegerRecord)dictionary[text] : new IntegerRecord(new CadName(text));
                        record.SetValue(_path.GetSlot());
                        list.Add(record);
                        break;
                    }
                    case "PathComponents":
                    {
                        ScaleRecord record = flag ? (ScaleRecord)dictionary[text] : new ScaleRecord(new CadName(text));
                        record.SetScale(_path.GetScale());
                        list.Add(record);
                        break;
                    }
                    case "startPoint":
                    {
                        PsdResourceBlock block = flag ? (PsdResourceBlock)dictionary[text] : CreateRectBoundsDescriptor();
                        WriteRectBounds(block, _path.GetStyle());
                        list.Add(block);
                        break;
                    }
                    case "FillRule":
                    {
                        PsdResourceBlock block = flag ? (PsdResourceBlock)dictionary[text] : CreateRectangleBoundsDescriptor();
                        WriteRectangleBounds(block, _path.GetLayer());
                        list.Add(block);
                        break;
                    }
                    case "anchorOffset":
                    {
                        PsdResourceBlock block = flag ? (PsdResourceBlock)dictionary[text] : CreateMatrixDescriptor();
                        WriteMatrix(block, _path.GetTransform());
                        list.Add(block);
                        break;
                    }
                    case "ClipboardRecord":
                    {
                        PsdResourceBlock block = flag ? (PsdResourceBlock)dictionary[text] : CreateCornersDescriptor();
                        WriteCorners(block, _path.GetWeights());
                        list.Add(block);
                        break;
                    }
                    // A property name with no case here throws, so adding a name to PropertyNames
                    // needs a matching case.
                    default:
                        throw new NotSupportedException("Not implemented for RawDescriptor " + text);
                }
            }
            // Removing each known name leaves only unrecognised children in the dictionary for the
            // check below.
            if (flag)
            {
                dictionary.Remove(text);
            }
        }

        // Leftover entries are the names ReadConfiguration flagged through Loaded. On a newly
        // created descriptor there are none, so this check cannot throw there.
        if (dictionary.Count > 0)
        {
            if (_path.GetLoaded())
            {
                list.AddRange(dictionary.Values);
            }
            else
            {
                throw new PsdImageException("Not all PathComponents are included in the edited path!");
            }
        }
        _descriptor.SetChildren(list.ToArray());
    }

    /// <summary>
    /// Builds an empty corners block whose names match the keys WriteCorners and WritePoint look
    /// up, so the first write into it finds every entry. The values come from that write.
    /// </summary>
    private static PsdResourceBlock CreateCornersDescriptor()
    {
        List<ContainerSegment> list = new List<ContainerSegment>(CornerNames.Length);
        string[] array = CornerNames;
        foreach (string text in array)
        {
            PsdResourceBlock value = CreatePointDescriptor(text);
            list.Add(value);
        }

        PsdResourceBlock result = new PsdResourceBlock(new CadName("ClipboardRecord"),
                            new CadName("GG"),
                            char.MinValue.ToString(),
                            list.ToArray());

        return result;
    }

    /// <summary>
    /// Builds one point object per corner, holding two double records named from LineShapeNames.
    /// Their values stay unset until WritePoint fills them.
    /// </summary>
    private static PsdResourceBlock CreatePointDescriptor(string _shapeType)
    {
        List<ContainerSegment> list = new List<ContainerSegment>(LineShapeNames.Length);
        string[] array = LineShapeNames;
        foreach (string name in array)
        {
            ScaleRecord value = new ScaleRecord(new CadName(name));
            list.Add(value);
        }
        PsdResourceBlock result = new PsdResourceBlock(
            new CadName(_shapeType),
            new CadName("Line"),
            char.MinValue.ToString(),
            list.ToArray()
        );
        return result;
    }

    /// <summary>
    /// Creates one double record per name in AffineMatrix5.KeyNames. Vrsn, NumPts, KnsO, AntA, Fl
    /// and PtsP must all be among them, because ApplyActions in WriteMatrix throws for any expected
    /// key that is not found.
    /// </summary>
    private static PsdResourceBlock CreateMatrixDescriptor()
    {
        List<ContainerSegment> list = new List<ContainerSegment>(AffineMatrix5.KeyNames.Length);
        string[] array = AffineMatrix5.KeyNames;
        foreach (string name in array)
        {
            ScaleRecord value = new ScaleRecord(new CadName(name));
            list.Add(value);
        }
        PsdResourceBlock result = new PsdResourceBlock(
            new CadName("anchorOffset"),
            new CadName("anchorOffset"),
            "PathComponent",
            list.ToArray()
        );
        return result;
    }

    /// <summary>
    /// Units are set to pixels on all four value records so ReadPixelUnit accepts them when the
    /// block is read back. The version record is an integer entry that WriteRectangleBounds fills
    /// from the mode.
    /// </summary>
    private static PsdResourceBlock CreateRectangleBoundsDescriptor()
    {
        IntegerRecord version = new IntegerRecord(new CadName("Vrsn"));
        ParameterRecord record = new ParameterRecord(new CadName("origin"));
        ParameterRecord record2 = new ParameterRecord(new CadName("axis"));
        ParameterRecord record3 = new ParameterRecord(new CadName("bottomLeft"));
        ParameterRecord record4 = new ParameterRecord(new CadName("topRight"));
        record.SetCurve(MeasureUnit.Pixels);
        record2.SetCurve(MeasureUnit.Pixels);
        record3.SetCurve(MeasureUnit.Pixels);
        record4.SetCurve(MeasureUnit.Pixels);
        ContainerSegment[] descriptors = new ContainerSegment[5] { version, record, record2, record3, record4 };
        return new PsdResourceBlock(new CadName("FillRule"), new CadName("Rctn"), char.MinValue.ToString(), descriptors);
    }

    /// <summary>
    /// Uses the same layout as CreateRectangleBoundsDescriptor, with the names that WriteRectBounds
    /// and ReadRectBounds expect.
    /// </summary>
    private static PsdResourceBlock CreateRectBoundsDescriptor()
    {
        IntegerRecord version = new IntegerRecord(new CadName("Vrsn"));
        ParameterRecord record = new ParameterRecord(new CadName("localBounds"));
        ParameterRecord record2 = new ParameterRecord(new CadName("top"));
        ParameterRecord record3 = new ParameterRecord(new CadName("left"));
        ParameterRecord record4 = new ParameterRecord(new CadName("bottom"));
        record2.SetCurve(MeasureUnit.Pixels);
        record.SetCurve(MeasureUnit.Pixels);
        record3.SetCurve(MeasureUnit.Pixels);
        record4.SetCurve(MeasureUnit.Pixels);
        ContainerSegment[] descriptors = new ContainerSegment[5] { version, record, record2, record3, record4 };
        return new PsdResourceBlock(new CadName("startPoint"), new CadName("cornerRadii"), char.MinValue.ToString(), descriptors);
    }

    /// <summary>
    /// Copies the mode and the four edges into existing children. The block must already hold all
    /// five names, whether it was read from data or created by CreateRectangleBoundsDescriptor.
    /// </summary>
    private static void WriteRectangleBounds(PsdResourceBlock _descriptor, RectangleBounds _origin)
    {
        ShadowApplier result = new ShadowApplier();
        result.Shadow = _origin;
        ApplyActions(_descriptor.GetHeader().GetString2(), _descriptor.GetChildren(), new Dictionary<string, Action<ContainerSegment>>
        {
            ["Vrsn"] = result.ApplyName,
            ["origin"] = result.ApplyOpacity,
            ["axis"] = result.ApplyRed,
            ["bottomLeft"] = result.ApplyGreen,
            ["topRight"] = result.ApplyBlue
        });
    }

    /// <summary>
    /// The six matrix members go into the six double entries in the same key order ReadMatrix reads
    /// them.
    /// </summary>
    private static void WriteMatrix(PsdResourceBlock _descriptor, AffineMatrix5 _path)
    {
        TextApplier result = new TextApplier();
        result.Text = _path;
        ApplyActions(_descriptor.GetHeader().GetString2(), _descriptor.GetChildren(), new Dictionary<string, Action<ContainerSegment>>
        {
            ["Vrsn"] = result.ApplyName,
            ["NumPts"] = result.ApplyLeft,
            ["KnsO"] = result.ApplyTop,
            ["AntA"] = result.ApplyRight,
            ["Fl"] = result.ApplyBottom,
            ["PtsP"] = result.ApplyAngle
        });
    }

    /// <summary>
    /// _corners needs at least eight values: indices 2k and 2k + 1 go to the k-th corner, so a
    /// shorter array throws IndexOutOfRangeException at the first missing pair.
    /// </summary>
    private static void WriteCorners(PsdResourceBlock _descriptor, double[] _corners)
    {
        PointApplier result = new PointApplier();
        result.Points = _corners;
        ApplyActions(_descriptor.GetHeader().GetString2(), _descriptor.GetChildren(), new Dictionary<string, Action<ContainerSegment>>
        {
            ["topLeft"] = result.ApplyFirstPair,
            ["topRight"] = result.ApplySecondPair,
            ["bottomLeft"] = result.ApplyThirdPair,
            ["bottomRight"] = result.ApplyFourthPair
        });
    }

    /// <summary>
    /// Each corner child must be an object holding lineStartShape and lineEndShape. X goes to the
    /// first and Y to the second, matching the order ReadPoint reads.
    /// </summary>
    private static void WritePoint(ContainerSegment _segment, double _horizontal, double _vertical)
    {
        PositionApplier result = new PositionApplier();
        result.X = _horizontal;
        result.Y = _vertical;
        PsdResourceBlock block = _segment as PsdResourceBlock;
        if (block == null)
        {
            throw new PsdImageException(string.Format("{0} is not an Objc!", _segment.GetHeader().GetString2()));
        }
        ApplyActions(block.GetHeader().GetString2(), block.GetChildren(), new Dictionary<string, Action<ContainerSegment>>
        {
            ["lineStartShape"] = result.ApplyX,
            ["lineEndShape"] = result.ApplyY
        });
    }

    private static void WriteRectBounds(PsdResourceBlock _descriptor, RectBounds _origin)
    {
        FillApplier result = new FillApplier();
        result.Fill = _origin;
        ApplyActions(_descriptor.GetHeader().GetString2(), _descriptor.GetChildren(), new Dictionary<string, Action<ContainerSegment>>
        {
            ["Vrsn"] = result.ApplyNameField,
            ["localBounds"] = result.ApplyFirstValue,
            ["top"] = result.ApplySecondValue,
            ["left"] = result.ApplyThirdValue,
            ["bottom"] = result.ApplyFourthValue
        });
    }

    private static void ApplyActions(string _name, ContainerSegment[] _descriptors, Dictionary<string, Action<ContainerSegment>> _writerAction)
    {
        ApplyActions(_name, _descriptors, _writerAction, null);
    }

    /// <summary>
    /// Matches children to actions by name and reports any expected name that never appeared.
    /// Children with no action are skipped through the KeyNotFoundException catch. A cast failure
    /// inside an action becomes a PsdImageException naming the child and the block. For example,
    /// expecting topLeft, topRight, bottomLeft and bottomRight with only the first three present
    /// ends in a message that the block must contain a bottomRight.
    /// </summary>
    private static void ApplyActions(string _name, ContainerSegment[] _descriptors, Dictionary<string, Action<ContainerSegment>> _writerAction, string[] _excludedRawKeys)
    {
        // Works on a copy of the keys, so striking off seen names leaves the dictionary itself
        // unchanged.
        List<string> list = new List<string>(_writerAction.Keys);
        string text = null;
        ContainerSegment[] array = _descriptors;
        foreach (ContainerSegment value in array)
        {
            text = value.GetHeader().GetString2();
            // Removing a name that is not in the list does nothing, so unknown children do not
            // affect the missing-name check.
            list.Remove(text);
            try
            {
                _writerAction[text](value);
            }
            catch (KeyNotFoundException)
            {
                continue;
            }
            catch (InvalidCastException innerException)
            {
                throw new PsdImageException(string.Format(
                    "Writing {0} to {1} caused a cast error!", text, _name), innerException);
            }
        }

        // Excused names are not required, even if absent.
        if (_excludedRawKeys != null)
        {
            string[] array2 = _excludedRawKeys;
            foreach (string item in array2)
            {
                list.Remove(item);
            }
        }
        if (list.Count > 0)
        {
            // TrimEnd with a single default char strips trailing NUL characters from the block
            // name before it goes into the message.
            throw new PsdImageException(string.Format("{0} must contain a {1}!", _name.TrimEnd(new char[1]), string.Join(", ", list.ToArray())));
        }
    }

    /// <summary>
    /// The group is added to the children, and it is also kept as the group that later syncs update.
    /// </summary>
    private void CreateComponentGroup()
    {
        EntityGroup3 group = BuildComponentGroup();
        componentGroup = group;
        // A null children array counts as empty, so the new group then becomes the only child.
        List<ContainerSegment> list = new List<ContainerSegment>(children ?? new ContainerSegment[0]);
        list.Add(group);
        children = list.ToArray();
    }

    /// <summary>
    /// Does nothing until paths have been loaded or set. With no group yet, a new pathComponents
    /// group is added to the children. With a group, only that group's children are replaced.
    /// </summary>
    private void SyncDescriptors()
    {
        if (configurations != null)
        {
            // With no group, or no children at all, a fresh group is built and appended. The early
            // return skips the in-place update, because the new group already holds the current
            // list.
            if (children == null || componentGroup == null)
            {
                CreateComponentGroup();
                return;
            }
            // Replacing the group's children in place keeps the group at its position among the
            // other children.
            componentGroup.SetChildren(BuildComponentList().ToArray());
        }
    }

    private EntityGroup3 BuildComponentGroup()
    {
        List<ContainerSegment> list = BuildComponentList();
        EntityGroup3 group = new EntityGroup3(new CadName("pathComponents"));
        group.SetChildren(list.ToArray());
        return group;
    }

    /// <summary>
    /// Produces the descriptors in configuration order. A known identifier reuses its block and
    /// rewrites it only when the configuration is dirty; an unknown one gets a new block. The map
    /// is rebuilt from this pass, so identifiers of removed configurations drop out. Two
    /// configurations with the same identifier make Dictionary.Add throw.
    /// </summary>
    private List<ContainerSegment> BuildComponentList()
    {
        List<ContainerSegment> list = new List<ContainerSegment>();
        PsdResourceBlock block;
        if (GetDescriptors() != null)
        {
            Dictionary<Guid, PsdResourceBlock> dictionary = new Dictionary<Guid, PsdResourceBlock>(GetDescriptors().Length);
            ConfigurationSet2[] array = GetDescriptors();
            foreach (ConfigurationSet2 configuration in array)
            {
                if (descriptorMap.ContainsKey(configuration.GetIdentifier()))
                {
                    block = descriptorMap[configuration.GetIdentifier()];
                    if (configuration.GetDirty())
                    {
                        WriteConfiguration(block, configuration);
                    }
                }
                else
                {
                    block = CreateDescriptor(configuration);
                }
                list.Add(block);
                dictionary.Add(configuration.GetIdentifier(), block);
            }
            descriptorMap = dictionary;
        }
        return list;
    }

    /// <summary>
    /// The block starts with no children, so WriteConfiguration creates each assigned entry from
    /// scratch. The entry added to the map here lasts only until BuildComponentList replaces the
    /// map after its loop.
    /// </summary>
    private PsdResourceBlock CreateDescriptor(ConfigurationSet2 _path)
    {
        PsdResourceBlock block = new PsdResourceBlock(
            CadName.CreateDefault(),
            classId,
            className,
            new ContainerSegment[0]);
        descriptorMap.Add(_path.GetIdentifier(), block);
        WriteConfiguration(block, _path);
        return block;
    }

    /// <summary>
    /// Resets the group and map, then reads only the first child named pathComponents; a later
    /// group with that name stops the loop. Each of its children must be a PsdResourceBlock. The
    /// configurations array is set even when no group is found, and that empty array makes the next
    /// sync add a new empty group.
    /// </summary>
    private void LoadDescriptors(ContainerSegment[] _pathComponentDescriptor)
    {
        componentGroup = null;
        descriptorMap = new Dictionary<Guid, PsdResourceBlock>();
        List<ConfigurationSet2> list = new List<ConfigurationSet2>();
        int num;
        foreach (ContainerSegment type in _pathComponentDescriptor)
        {
            if (!(type.GetHeader().GetString2() == "pathComponents"))
            {
                continue;
            }
            EntityGroup3 group = (EntityGroup3)type;
            if (componentGroup != null)
            {
                break;
            }
            componentGroup = group;
            for (num = 0; num < group.GetChildren().Length; num++)
            {
                PsdResourceBlock block = (PsdResourceBlock)group.GetChildren()[num];
                ConfigurationSet2 configuration = ReadConfiguration(block);
                // If two blocks yield the same identifier, Add throws ArgumentException.
                descriptorMap.Add(configuration.GetIdentifier(), block);
                list.Add(configuration);
            }
        }
        configurations = list.ToArray();
    }

    /// <summary>
    /// Adds each child's record count to the running length. Null entries contribute nothing, and a
    /// null array leaves the length as given.
    /// </summary>
    private int AddChildrenSize(int _length)
    {
        if (GetChildren() != null)
        {
            ContainerSegment[] array = GetChildren();

            foreach (ContainerSegment type in array)
            {
                if (type != null)
                {
                    _length += type.GetRecordCount();
                }
            }
        }
        return _length;
    }

    /// <summary>
    /// Writes a RectBounds into the five entries of a startPoint block, using the reverse of the
    /// pairing in FillValueApplier.
    /// </summary>
    private sealed class FillApplier
    {
        public RectBounds Fill;

        internal void ApplyNameField(ContainerSegment value)
        {
            ((IntegerRecord)value).SetValue(Fill.Mode());
        }

        internal void ApplyFirstValue(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Fill.Top());
        }

        internal void ApplySecondValue(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Fill.Left());
        }

        internal void ApplyThirdValue(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Fill.Bottom());
        }

        internal void ApplyFourthValue(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Fill.Right());
        }
    }

    /// <summary>
    /// Reads a FillRule block into RectangleBounds, with pixel values checked by ReadPixelUnit.
    /// </summary>
    private sealed class GradientApplier
    {
        public RectangleBounds Gradient;

        internal void ApplyName(ContainerSegment value)
        {
            Gradient.SetMode(((IntegerRecord)value).GetValue());
        }

        internal void ApplyOpacity(ContainerSegment value)
        {
            Gradient.SetLeft(ReadPixelUnit(value));
        }

        internal void ApplyRed(ContainerSegment value)
        {
            Gradient.SetTop(ReadPixelUnit(value));
        }

        internal void ApplyGreen(ContainerSegment value)
        {
            Gradient.SetRight(ReadPixelUnit(value));
        }

        internal void ApplyBlue(ContainerSegment value)
        {
            Gradient.SetBottom(ReadPixelUnit(value));
        }
    }

    /// <summary>
    /// Write side of GradientApplier. origin gets Left, axis gets Top, bottomLeft gets Bottom and
    /// topRight gets Right, the same pairing the read side uses.
    /// </summary>
    private sealed class ShadowApplier
    {
        public RectangleBounds Shadow;

        internal void ApplyName(ContainerSegment value)
        {
            ((IntegerRecord)value).SetValue(Shadow.GetMode());
        }

        internal void ApplyOpacity(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Shadow.GetLeft());
        }

        internal void ApplyRed(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Shadow.GetTop());
        }

        internal void ApplyGreen(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Shadow.GetBottom());
        }

        internal void ApplyBlue(ContainerSegment value)
        {
            ((ParameterRecord)value).SetWidth(Shadow.GetRight());
        }
    }

    /// <summary>
    /// Each method hands one corner's pair from Points to WritePoint.
    /// </summary>
    private sealed class PointApplier
    {
        public double[] Points;

        internal void ApplyFirstPair(ContainerSegment value)
        {
            WritePoint(value, Points[0], Points[1]);
        }

        internal void ApplySecondPair(ContainerSegment value)
        {
            WritePoint(value, Points[2], Points[3]);
        }

        internal void ApplyThirdPair(ContainerSegment value)
        {
            WritePoint(value, Points[4], Points[5]);
        }

        internal void ApplyFourthPair(ContainerSegment value)
        {
            WritePoint(value, Points[6], Points[7]);
        }
    }

    /// <summary>
    /// Writes M11, M12, M21, M22, OffsetX and OffsetY in the key order set by WriteMatrix.
    /// </summary>
    private sealed class TextApplier
    {
        public AffineMatrix5 Text;

        internal void ApplyName(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(Text.GetM11());
        }

        internal void ApplyLeft(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(Text.GetM12());
        }

        internal void ApplyTop(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(Text.GetM21());
        }

        internal void ApplyRight(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(Text.GetM22());
        }

        internal void ApplyBottom(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(Text.GetOffsetX());
        }

        internal void ApplyAngle(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(Text.GetOffsetY());
        }
    }

    /// <summary>
    /// Holds one point's coordinates while WritePoint runs its actions.
    /// </summary>
    private sealed class PositionApplier
    {
        public double X;
        public double Y;

        internal void ApplyX(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(X);
        }

        internal void ApplyY(ContainerSegment value)
        {
            ((ScaleRecord)value).SetScale(Y);
        }
    }

    /// <summary>
    /// Read side of PointApplier: each method fills one pair of Matrix through ReadPoint, so Matrix
    /// must have eight slots.
    /// </summary>
    private sealed class MatrixFiller
    {
        public double[] Matrix;

        internal void FillFirstPair(ContainerSegment value)
        {
            ReadPoint(value, ref Matrix[0], ref Matrix[1]);
        }

        internal void FillSecondPair(ContainerSegment value)
        {
            ReadPoint(value, ref Matrix[2], ref Matrix[3]);
        }

        internal void FillThirdPair(ContainerSegment value)
        {
            ReadPoint(value, ref Matrix[4], ref Matrix[5]);
        }

        internal void FillFourthPair(ContainerSegment value)
        {
            ReadPoint(value, ref Matrix[6], ref Matrix[7]);
        }
    }

    /// <summary>
    /// Read side of TextApplier. Each value is taken through ReadDouble, so a non-double entry
    /// throws FormatException, which ApplyActions does not wrap.
    /// </summary>
    private sealed class TextValueApplier
    {
        public AffineMatrix5 Transform;

        internal void ApplyFirstValue(ContainerSegment value)
        {
            Transform.SetM11(ReadDouble(value));
        }

        internal void ApplySecondValue(ContainerSegment value)
        {
            Transform.SetM12(ReadDouble(value));
        }

        internal void ApplyThirdValue(ContainerSegment value)
        {
            Transform.SetM21(ReadDouble(value));
        }

        internal void ApplyFourthValue(ContainerSegment value)
        {
            Transform.SetM22(ReadDouble(value));
        }

        internal void ApplyFifthValue(ContainerSegment value)
        {
            Transform.SetOffsetX(ReadDouble(value));
        }

        internal void ApplySixthValue(ContainerSegment value)
        {
            Transform.SetOffsetY(ReadDouble(value));
        }
    }

    /// <summary>
    /// Read side of FillApplier. Vrsn must be an integer entry and the other four must be pixel
    /// values.
    /// </summary>
    private sealed class FillValueApplier
    {
        public RectBounds Bounds;

        internal void ApplyName(ContainerSegment value)
        {
            Bounds.SetMode(((IntegerRecord)value).GetValue());
        }

        internal void ApplyOpacity(ContainerSegment value)
        {
            Bounds.SetTop(ReadPixelUnit(value));
        }

        internal void ApplyRed(ContainerSegment value)
        {
            Bounds.SetLeft(ReadPixelUnit(value));
        }

        internal void ApplyGreen(ContainerSegment value)
        {
            Bounds.SetBottom(ReadPixelUnit(value));
        }

        internal void ApplyBlue(ContainerSegment value)
        {
            Bounds.SetRight(ReadPixelUnit(value));
        }
    }
}
