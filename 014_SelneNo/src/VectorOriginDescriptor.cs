/*
 * Reads and writes a resource that holds a list of shape-origin parameter sets, each stored as a
 * keyed descriptor structure. SetItems takes parsed top-level blocks, finds the first block keyed
 * "null", and turns each ClassDefinition in its Types into a ShapeParameters object, caching that
 * structure under the parameter set's instance id. Before measuring or writing, UpdateFields
 * rebuilds the list's Types from the current settings. It reuses cached structures, rewrites only
 * changed ones and creates structures for ids it has not seen. Nested values such as boxes, radii,
 * transforms and corner points go through small helper objects whose methods are registered in
 * key-to-action dictionaries and dispatched by UpdateElements, which throws when a required key is
 * absent.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

/// <summary>
/// Under opt-in serialization only members marked JsonProperty are stored, so version is stored
/// through the Version property rather than its unmarked backing field.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class VectorOriginDescriptor : ResourceBase
{
    /// <summary>
    /// Names given to the four point children when a corners structure is built from scratch;
    /// ReadBoxCorners and WriteBoxCorners look up the same four names again.
    /// </summary>
    private static readonly string[] BoxCornerKeys = new string[] { "originBoxCorners0x", "originBoxCorners0y", "originBoxCorners1x", "originBoxCorners1y" };
    /// <summary>
    /// Names of the two numeric children of every newly built point; WritePoint looks up these same
    /// names, while GetPointValue reads children by position instead.
    /// </summary>
    private static readonly string[] PointKeys = new string[] { "originBoxCorners0x", "originBoxCorners0y" };

    /// <summary>
    /// Written by WriteBody after the class name and given to every structure CreateStructure
    /// builds; the constructor sets it to "null".
    /// </summary>
    [JsonProperty]
    private ClassIdentifier classId;
    /// <summary>
    /// Written by WriteBody as a Unicode string and counted as 4 plus two bytes per character in
    /// GetThirdCode; the constructor sets it to "shapeOrigin".
    /// </summary>
    [JsonProperty]
    private string className;
    /// <summary>
    /// Top-level blocks written by WriteBody; once UpdateFields has run with settings present,
    /// these include topListStructure.
    /// </summary>
    [JsonProperty]
    private KeyedStreamBlock[] items;
    /// <summary>
    /// Null until SetItems or SetShapeOriginSettings runs; while it is null, UpdateFields leaves
    /// items untouched.
    /// </summary>
    [JsonProperty]
    private ShapeParameters[] shapeOriginSettings;
    /// <summary>
    /// The "null"-keyed ContainerRecord inside items whose Types hold one ClassDefinition per
    /// settings entry, in the same order.
    /// </summary>
    [JsonProperty]
    private ContainerRecord topListStructure;
    /// <summary>
    /// First Int32 written by WriteBody, in big-endian byte order.
    /// </summary>
    private int version;
    /// <summary>
    /// Maps each settings entry's instance id to the structure that represents it, so an unchanged
    /// entry keeps its structure, including children this class does not recognise;
    /// CreateElementTypes replaces it with a map of only the current ids.
    /// </summary>
    [JsonProperty]
    private Dictionary<Guid, ClassDefinition> structureDictionary = new Dictionary<Guid, ClassDefinition>();

    /// <summary>
    /// Json.NET also creates instances through this constructor; the defaults set here hold until
    /// SetClassInfo or deserialized field values replace them.
    /// </summary>
    [JsonConstructor]
    public VectorOriginDescriptor()
    {
        SetClassInfo("shapeOrigin", new ClassIdentifier("null"));
    }

    public override int GetFirstCode() { return 943868237; }

    public override int GetSecondCode() { return 1987012459; }

    public override int GetFourthCode() { return 6; }

    [JsonProperty]
    public int Version
    {
        get
        {
            return version;
        }

        set
        {
            version = value;
        }
    }

    /// <summary>
    /// Sums byte sizes in the order WriteBody writes them: 8 for the version and the following
    /// Int32, 4 plus 2 per character for the class name ("shapeOrigin" has 11 characters, giving
    /// 26), the class identifier, 4 for the item count, then each non-null item via AddItemsLength.
    /// UpdateFields runs first so a rebuilt top list is part of what is measured.
    /// </summary>
    public override int GetThirdCode()
    {
        UpdateFields();
        int length = 8;

        length += 4 + className.Length * 2;
        length += classId.GetTotalLength();
        length += 4;
        length = AddItemsLength(length);

        // Rounded to a 4-byte boundary, in step with the PadStream call that ends WriteBody.
        length = PaddingHelper.AlignTo4(length);

        return length;
    }

    /// <summary>
    /// Returns the stored array itself rather than a copy. It throws instead of returning null
    /// before any load or set, so CreateElementTypes relies on UpdateFields having checked the
    /// field first.
    /// </summary>
    public ShapeParameters[] GetShapeOriginSettings()
    {
        if (shapeOriginSettings == null)
            throw new NotSupportedException("Can not get shapeOrigin key because it have not been initialized yet");

        return shapeOriginSettings;
    }

    /// <param name="value">New value</param>
    public void SetShapeOriginSettings(ShapeParameters[] value)
    {
        // Null is rejected, so once this setter has been used UpdateFields never returns early; it
        // then rebuilds the top list at once, creating structures for ids not yet cached.
        if (value == null)
            throw new ArgumentNullException("value");
        shapeOriginSettings = value;
        UpdateFields();
    }

    internal KeyedStreamBlock[] GetItems()
    {
        // May be null before SetItems or before the first UpdateFields that runs with settings
        // present.
        return items;
    }

    /// <param name="value">New value</param>
    internal void SetItems(KeyedStreamBlock[] value)
    {
        // Keeps the blocks as given, then reparses them; the reparse discards the previous
        // structure cache and top list reference.
        items = value;
        LoadSettings(value);
    }

    /// <summary>
    /// Saves data
    /// </summary>
    /// <param name="stream">Stream for saving</param>
    public override void WriteBody(StreamContainer stream, int length)
    {
        // Rebuilds the top list first so the written items reflect the current settings, just as
        // GetThirdCode does before measuring.
        UpdateFields();

        WriteDefaultHeader(stream);

        // Taken after the default header, so PadStream at the end receives the start of the body
        // rather than of the header.
        long lengthPosition = stream.Position;

        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Version));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(16));
        // Written after the two Int32 values, matching the 4-plus-twice-the-length term in
        // GetThirdCode.
        PsdIoHelpers.WriteSwappedUnicodeString(stream, className);

        classId.WriteTo(stream);

        // Counts only non-null items so the stored count equals the number of blocks the loop
        // below emits; GetItems must be non-null here, which UpdateFields ensures whenever
        // settings exist.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(System.Linq.Enumerable.Count(GetItems(), key => key != null)));
        foreach (KeyedStreamBlock key in GetItems())
        {
            if (key != null)
            {
                // Each item serializes itself through its Load method, which receives the output
                // stream.
                key.Load(stream);
            }
        }

        PaddingHelper.PadStream(stream, lengthPosition);
    }

    /// <summary>
    /// Affects the header WriteBody writes and the class id and name given to structures
    /// CreateStructure builds afterwards; structures that already exist keep the values they had.
    /// </summary>
    internal void SetClassInfo(string className, ClassIdentifier classId)
    {
        this.className = className;
        this.classId = classId;
    }

    /// <summary>
    /// Maps each recognised child key to a ShapeParameters property, casting the child directly to
    /// the type that key is expected to hold, so a wrong type throws InvalidCastException. An
    /// unrecognised key misses every continue and marks the result, which later lets
    /// UpdateStructure keep such extra children instead of throwing.
    /// </summary>
    private static ShapeParameters CreateShapeParameters(ClassDefinition c_queue)
    {
        ShapeParameters result = new ShapeParameters();
        string key;

        foreach (KeyedStreamBlock item in c_queue.GetStructures())
        {
            key = item.GetKeyName().GetClassName();
            switch (key)
            {
                case "isShapeInvalidated":
                    result.IsShapeInvalidated = ((BoolRecord)item).GetFlag();
                    continue;
                case "originIndex":
                    result.OriginIndex = ((IntegerBlock)item).GetValue();
                    continue;
                case "originShapeBoxType":
                    result.OriginType = ((IntegerBlock)item).GetValue();
                    continue;
                case "originResolution":
                    result.OriginResolution = ((NumericAttribute)item).GetValue();
                    continue;
                case "keyOriginShapeBBox":
                    result.OriginShapeBox = ReadShapeBox((ClassDefinition)item);
                    continue;
                case "keyOriginRRectRadii":
                    result.OriginRadiiRectangle = ReadRadiiRectangle((ClassDefinition)item);
                    continue;
                case "transformPoints":
                    result.Transform = ReadTransform((ClassDefinition)item);
                    continue;
                case "keyOriginBoxCorners":
                    result.OriginBoxCorners = ReadBoxCorners((ClassDefinition)item);
                    continue;
            }
            result.SetMarked(true);
        }
        // Cleared after all the assignments, so a freshly parsed entry counts as unchanged and
        // CreateElementTypes reuses its structure as read unless IsChanged later reports true.
        result.SetChanged(false);
        return result;
    }

    /// <summary>
    /// Uses object.Equals, so two boxed values match only when both type and value agree; the
    /// message reports the second argument as the corner version and the first as the global one.
    /// </summary>
    private static void CheckQuadVersion(object corner1x, object corner1y)
    {
        if (!Equals(corner1x, corner1y))
            throw new PsdImageException(string.Format("Corner quad version is : {0}, while global quad version is : {1}", corner1y, corner1x));
    }

    /// <summary>
    /// All the delegates are bound to one ShapeBoxReader and write into its Result, so after
    /// UpdateElements has visited every child the box holds the quad version and four pixel edges.
    /// A missing edge or version key makes UpdateElements throw, and a non-pixel unit throws
    /// NotSupportedException from GetPixelValue.
    /// </summary>
    private static QuadRect ReadShapeBox(ClassDefinition c_queue)
    {
        VectorOriginDescriptor.ShapeBoxReader bounds = new VectorOriginDescriptor.ShapeBoxReader();
        bounds.Result = new QuadRect();

        // Used only to name the parent in UpdateElements error messages.
        string key = c_queue.GetKeyName().GetClassName();
        KeyedStreamBlock[] elems = c_queue.GetStructures();
        Dictionary<string, Action<KeyedStreamBlock>> handlers = new Dictionary<string, Action<KeyedStreamBlock>>();
        handlers.Add("keyOriginType", bounds.ReadQuadVersion);
        handlers.Add("Top ", bounds.ReadTop);
        handlers.Add("Left", bounds.ReadLeft);
        handlers.Add("Btom", bounds.ReadBottom);
        handlers.Add("Rght", bounds.ReadRight);

        UpdateElements(key, elems, handlers);

        return bounds.Result;
    }

    /// <summary>
    /// Same pattern as ReadShapeBox, filling the quad version and four corner radii; every radius
    /// must be stored in pixels.
    /// </summary>
    private static RectangleCorners ReadRadiiRectangle(ClassDefinition c_queue)
    {
        VectorOriginDescriptor.RadiiRectangleReader rect = new VectorOriginDescriptor.RadiiRectangleReader();
        rect.Result = new RectangleCorners();

        string key = c_queue.GetKeyName().GetClassName();
        KeyedStreamBlock[] elems = c_queue.GetStructures();
        Dictionary<string, Action<KeyedStreamBlock>> handlers = new Dictionary<string, Action<KeyedStreamBlock>>();
        handlers.Add("keyOriginType", rect.ReadQuadVersion);
        handlers.Add("keyOriginRRectRadii.topLeft", rect.ReadTopLeft);
        handlers.Add("keyOriginRRectRadii.topRight", rect.ReadTopRight);
        handlers.Add("keyOriginRRectRadii.bottomRight", rect.ReadBottomRight);
        handlers.Add("keyOriginRRectRadii.bottomLeft", rect.ReadBottomLeft);

        UpdateElements(key, elems, handlers);

        return rect.Result;
    }

    /// <summary>
    /// Fills eight doubles as four x,y pairs. For example, the child named "originBoxCorners1x"
    /// goes to ReadCorner2, which stores its two values in slots 4 and 5. All four point children
    /// must be present.
    /// </summary>
    private static double[] ReadBoxCorners(ClassDefinition c_queue)
    {
        VectorOriginDescriptor.BoxCornersReader corners = new VectorOriginDescriptor.BoxCornersReader();
        corners.Result = new double[8];
        string key = c_queue.GetKeyName().GetClassName();
        KeyedStreamBlock[] elems = c_queue.GetStructures();
        Dictionary<string, Action<KeyedStreamBlock>> handlers = new Dictionary<string, Action<KeyedStreamBlock>>();
        handlers.Add("originBoxCorners0x", corners.ReadCorner0);
        handlers.Add("originBoxCorners0y", corners.ReadCorner1);
        handlers.Add("originBoxCorners1x", corners.ReadCorner2);
        handlers.Add("originBoxCorners1y", corners.ReadCorner3);

        UpdateElements(key, elems, handlers);

        return corners.Result;
    }

    /// <summary>
    /// Fills six matrix members from numeric children using a fixed key mapping: "transformPointAx"
    /// supplies ShearX and "transformPointA11" supplies TranslateX. WriteTransform uses exactly the
    /// same mapping, so a read followed by a write keeps each value under its key.
    /// </summary>
    private static AffineMatrix ReadTransform(ClassDefinition c_queue)
    {
        VectorOriginDescriptor.TransformPointReader tr = new VectorOriginDescriptor.TransformPointReader();
        tr.Result = new AffineMatrix();

        string key = c_queue.GetKeyName().GetClassName();
        KeyedStreamBlock[] elems = c_queue.GetStructures();
        Dictionary<string, Action<KeyedStreamBlock>> handlers = new Dictionary<string, Action<KeyedStreamBlock>>();
        handlers.Add("transformPointA00", tr.ReadXx);
        handlers.Add("transformPointA10", tr.ReadXy);
        handlers.Add("transformPointAx", tr.ReadYx);
        handlers.Add("transformPointA01", tr.ReadYy);
        handlers.Add("transformPointA11", tr.ReadTx);
        handlers.Add("transformPointTy", tr.ReadTy);

        UpdateElements(key, elems, handlers);

        return tr.Result;
    }

    /// <summary>
    /// The null test is on the original argument, so a null child and a child of another type give
    /// different messages; only NumericAttribute children are accepted.
    /// </summary>
    private static double GetDoubleValue(KeyedStreamBlock descriptorItem)
    {
        NumericAttribute dItem = descriptorItem as NumericAttribute;
        if (descriptorItem == null)
            throw new ResourceException2("Can not get descriptor item value");
        if (dItem == null)
            throw new ResourceException2(descriptorItem.GetKeyName().GetClassName() + " item should be of double type");

        return dItem.GetValue();
    }

    /// <summary>
    /// Requires a ClassDefinition with exactly two children. It reads x from the first child and y
    /// from the second by position, without checking their key names, and stores the results
    /// straight into the caller's array slots through ref.
    /// </summary>
    private static void GetPointValue(KeyedStreamBlock descriptorItem, ref double resultX, ref double resultY)
    {
        ClassDefinition c_queue;
        if (descriptorItem == null)
            throw new ResourceException2("Can not get descriptor item value");
        c_queue = descriptorItem as ClassDefinition;
        if (c_queue == null)
            throw new ResourceException2(descriptorItem.GetKeyName().GetClassName() + " item should be of class type");
        if (c_queue.GetStructures() == null || c_queue.GetStructures().Length != 2)
            throw new ResourceException2(descriptorItem.GetKeyName().GetClassName() + " item should contain exactly 2 double attributes");

        KeyedStreamBlock tmp = c_queue.GetStructures()[0];
        KeyedStreamBlock item0 = c_queue.GetStructures()[1];

        resultX = GetDoubleValue(tmp);
        resultY = GetDoubleValue(item0);
    }

    /// <summary>
    /// Uses a direct cast, so a child of another type throws InvalidCastException, which
    /// UpdateElements rewraps with the key and parent names; any unit other than pixels is refused.
    /// </summary>
    private static double GetPixelValue(KeyedStreamBlock descriptorItem)
    {
        UnitValue2 dItem = (UnitValue2)descriptorItem;
        if (dItem.GetUnitType() != MeasureUnit.Pixels)
            throw new NotSupportedException(dItem.GetUnitType().ToString() + " descriptor unit is not supported yet");
        return dItem.GetValue();
    }

    /// <summary>
    /// Rebuilds a structure's children from a ShapeParameters object, in ShapeParameters.FieldKeys
    /// order. A key the result reports present reuses the existing child with that key, so the
    /// child's other attributes survive, or gets a fresh child if none exists. A key the result
    /// does not report is dropped, even if the structure had it.
    /// </summary>
    private static void UpdateStructure(ClassDefinition c_queue, ShapeParameters result)
    {
        Dictionary<string, KeyedStreamBlock> existingElems = new Dictionary<string, KeyedStreamBlock>(ShapeParameters.FieldKeys.Length);
        // Dictionary.Add throws ArgumentException when two children share a key name, so duplicate
        // keys in a structure stop the update here.
        foreach (var key in c_queue.GetStructures())
            existingElems.Add(key.GetKeyName().GetClassName(), key);

        List<KeyedStreamBlock> outputElems = new List<KeyedStreamBlock>();

        foreach (var key in ShapeParameters.FieldKeys)
        {
            bool containsKey = existingElems.ContainsKey(key);
            if (result.IsKeyPresent(key))
            {
                switch (key)
                {
                    case "isShapeInvalidated":
                        {
                            BoolRecord descrValue = containsKey ? (BoolRecord)existingElems[key] : new BoolRecord(new ClassIdentifier(key));
                            descrValue.SetFlag(result.IsShapeInvalidated);
                            outputElems.Add(descrValue);
                            break;
                        }
                    case "originIndex":
                        {
                            IntegerBlock descrValue = containsKey ? (IntegerBlock)existingElems[key] : new IntegerBlock(new ClassIdentifier(key));
                            descrValue.SetValue(result.OriginIndex);
                            outputElems.Add(descrValue);
                            break;
                        }
                    case "originShapeBoxType":
                        {
                            IntegerBlock descrValue = containsKey ? (IntegerBlock)existingElems[key] : new IntegerBlock(new ClassIdentifier(key));
                            descrValue.SetValue(result.OriginType);
                            outputElems.Add(descrValue);
                            break;
                        }
                    case "originResolution":
                        {
                            NumericAttribute descrValue = containsKey ? (NumericAttribute)existingElems[key] : new NumericAttribute(new ClassIdentifier(key));
                            descrValue.SetValue(result.OriginResolution);
                            outputElems.Add(descrValue);
                            break;
                        }
                    case "keyOriginShapeBBox":
                        {
                            // Reusing the child keeps attributes WriteShapeBox does not touch; a
                            // fresh box comes with pixel units, so GetPixelValue accepts it when
                            // it is read back.
                            ClassDefinition classObj = containsKey ? (ClassDefinition)existingElems[key] : CreateShapeBox();
                            WriteShapeBox(classObj, result.OriginShapeBox);
                            outputElems.Add(classObj);
                            break;
                        }
                    case "keyOriginRRectRadii":
                        {
                            ClassDefinition classObj = containsKey ? (ClassDefinition)existingElems[key] : CreateRadiiRectangle();
                            WriteRadiiRectangle(classObj, result.OriginRadiiRectangle);
                            outputElems.Add(classObj);
                            break;
                        }
                    case "transformPoints":
                        {
                            // A fresh transform takes its child names from AffineMatrix.Labels;
                            // WriteTransform then throws unless those labels include all six keys
                            // it writes.
                            ClassDefinition classObj = containsKey ? (ClassDefinition)existingElems[key] : CreateTransform();
                            WriteTransform(classObj, result.Transform);
                            outputElems.Add(classObj);
                            break;
                        }
                    case "keyOriginBoxCorners":
                        {
                            ClassDefinition classObj = containsKey ? (ClassDefinition)existingElems[key] : CreateBoxCorners();
                            WriteBoxCorners(classObj, result.OriginBoxCorners);
                            outputElems.Add(classObj);
                            break;
                        }
                    // Reached only for a FieldKeys entry that the result reports present and that
                    // this switch has no case for.
                    default:
                        throw new NotSupportedException("Unsupported key name : " + key);
                }
            }

            // Removed whether or not the key was written, so a known key the result leaves out
            // neither comes back nor counts as an unknown extra below.
            if (containsKey)
                existingElems.Remove(key);
        }

        // Anything left here has a key outside FieldKeys; such children are kept, appended after
        // the known ones, only when the result is marked, otherwise the update fails.
        if (existingElems.Count > 0)
        {
            if (result.IsMarked())
            {
                outputElems.AddRange(existingElems.Values);
            }
            else
            {
                throw new PsdImageException("Invalid key list");
            }
        }

        // The structure's children are replaced wholesale by the rebuilt list, known keys first.
        c_queue.SetStructures(outputElems.ToArray());
    }

    /// <summary>
    /// Builds four point children named by BoxCornerKeys under the key "keyOriginBoxCorners";
    /// WriteBoxCorners fills in their values afterwards.
    /// </summary>
    private static ClassDefinition CreateBoxCorners()
    {
        List<KeyedStreamBlock> cornersList = new List<KeyedStreamBlock>(VectorOriginDescriptor.BoxCornerKeys.Length);

        foreach (string elementClassId in VectorOriginDescriptor.BoxCornerKeys)
        {
            ClassDefinition corner = CreatePoint(elementClassId);
            cornersList.Add(corner);
        }

        // The name argument is a one-character string holding a NUL, as in every other Create
        // method here.
        return new ClassDefinition(new ClassIdentifier("keyOriginBoxCorners"), new ClassIdentifier("null"), '\0'.ToString(), cornersList.ToArray());
    }

    /// <summary>
    /// Every point gets the same two child names from PointKeys whichever corner it is, plus the
    /// class id "Pnt "; WritePoint's handler keys match these names.
    /// </summary>
    private static ClassDefinition CreatePoint(string className)
    {
        List<KeyedStreamBlock> xyList = new List<KeyedStreamBlock>(VectorOriginDescriptor.PointKeys.Length);

        foreach (string key in VectorOriginDescriptor.PointKeys)
        {
            NumericAttribute xyValue = new NumericAttribute(new ClassIdentifier(key));
            xyList.Add(xyValue);
        }

        return new ClassDefinition(new ClassIdentifier(className), new ClassIdentifier("Pnt "), '\0'.ToString(), xyList.ToArray());
    }

    /// <summary>
    /// Creates one numeric child per AffineMatrix label under the key and class id
    /// "transformPoints".
    /// </summary>
    private static ClassDefinition CreateTransform()
    {
        List<KeyedStreamBlock> classList = new List<KeyedStreamBlock>(AffineMatrix.Labels.Length);

        foreach (string elemName in AffineMatrix.Labels)
        {
            NumericAttribute elem = new NumericAttribute(new ClassIdentifier(elemName));
            classList.Add(elem);
        }

        return new ClassDefinition(new ClassIdentifier("transformPoints"), new ClassIdentifier("transformPoints"), '\0'.ToString(), classList.ToArray());
    }

    /// <summary>
    /// Children are the quad-version integer and four radii preset to pixels, so a new structure
    /// satisfies both the writer's casts and GetPixelValue's unit check.
    /// </summary>
    private static ClassDefinition CreateRadiiRectangle()
    {
        IntegerBlock shapeType = new IntegerBlock(new ClassIdentifier("keyOriginType"));
        UnitValue2 topLeft = new UnitValue2(new ClassIdentifier("keyOriginRRectRadii.topLeft"));
        UnitValue2 topRight = new UnitValue2(new ClassIdentifier("keyOriginRRectRadii.topRight"));
        UnitValue2 bottomLeft = new UnitValue2(new ClassIdentifier("keyOriginRRectRadii.bottomLeft"));
        UnitValue2 bottomRight = new UnitValue2(new ClassIdentifier("keyOriginRRectRadii.bottomRight"));

        topLeft.SetUnitType(MeasureUnit.Pixels);
        topRight.SetUnitType(MeasureUnit.Pixels);
        bottomLeft.SetUnitType(MeasureUnit.Pixels);
        bottomRight.SetUnitType(MeasureUnit.Pixels);
        KeyedStreamBlock[] items = new KeyedStreamBlock[5] { shapeType, topLeft, topRight, bottomLeft, bottomRight };

        return new ClassDefinition(new ClassIdentifier("keyOriginRRectRadii"), new ClassIdentifier("bounds"), '\0'.ToString(), items);
    }

    /// <summary>
    /// Same layout as the radii structure, with top, left, bottom and right edges in pixels under
    /// the class id "Rctn".
    /// </summary>
    private static ClassDefinition CreateShapeBox()
    {
        IntegerBlock shapeType = new IntegerBlock(new ClassIdentifier("keyOriginType"));
        UnitValue2 top = new UnitValue2(new ClassIdentifier("Top "));
        UnitValue2 left = new UnitValue2(new ClassIdentifier("Left"));
        UnitValue2 bottom = new UnitValue2(new ClassIdentifier("Btom"));
        UnitValue2 right = new UnitValue2(new ClassIdentifier("Rght"));

        left.SetUnitType(MeasureUnit.Pixels);
        top.SetUnitType(MeasureUnit.Pixels);
        bottom.SetUnitType(MeasureUnit.Pixels);
        right.SetUnitType(MeasureUnit.Pixels);
        KeyedStreamBlock[] items = new KeyedStreamBlock[5] { shapeType, top, left, bottom, right };

        return new ClassDefinition(new ClassIdentifier("keyOriginShapeBBox"), new ClassIdentifier("Rctn"), '\0'.ToString(), items);
    }

    /// <summary>
    /// Copies the quad version and the four radii from value into the matching children. Children
    /// with other keys are left as they are, and a missing required child throws.
    /// </summary>
    private static void WriteRadiiRectangle(ClassDefinition c_queue, RectangleCorners value)
    {
        VectorOriginDescriptor.RadiiRectangleWriter point = new VectorOriginDescriptor.RadiiRectangleWriter();
        point.Source = value;

        var handlers = new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { "keyOriginType", point.WriteQuadVersion },
            { "keyOriginRRectRadii.topLeft", point.WriteTopLeft },
            { "keyOriginRRectRadii.topRight", point.WriteTopRight },
            { "keyOriginRRectRadii.bottomLeft", point.WriteBottomLeft },
            { "keyOriginRRectRadii.bottomRight", point.WriteBottomRight }
        };

        UpdateElements(c_queue.GetKeyName().GetClassName(), c_queue.GetStructures(), handlers);
    }

    /// <summary>
    /// TransformValueReader copies matrix members into the children, using the same key-to-member
    /// mapping as ReadTransform.
    /// </summary>
    private static void WriteTransform(ClassDefinition c_queue, AffineMatrix value)
    {
        VectorOriginDescriptor.TransformValueReader point = new VectorOriginDescriptor.TransformValueReader();
        point.Source = value;
        var handlers = new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { "transformPointA00", point.ReadXx },
            { "transformPointA10", point.ReadXy },
            { "transformPointAx", point.ReadYx },
            { "transformPointA01", point.ReadYy },
            { "transformPointA11", point.ReadTx },
            { "transformPointTy", point.ReadTy }
        };

        UpdateElements(c_queue.GetKeyName().GetClassName(), c_queue.GetStructures(), handlers);
    }

    /// <summary>
    /// value needs at least eight entries: corner i writes entries 2i and 2i+1 through WritePoint,
    /// so for example the key "originBoxCorners1y" takes slots 6 and 7.
    /// </summary>
    private static void WriteBoxCorners(ClassDefinition c_queue, double[] value)
    {
        VectorOriginDescriptor.BoxCornersWriter corners = new VectorOriginDescriptor.BoxCornersWriter();
        corners.Values = value;
        var handlers = new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { "originBoxCorners0x", corners.ApplyCorner0 },
            { "originBoxCorners0y", corners.ApplyCorner1 },
            { "originBoxCorners1x", corners.ApplyCorner2 },
            { "originBoxCorners1y", corners.ApplyCorner3 }
        };

        UpdateElements(c_queue.GetKeyName().GetClassName(), c_queue.GetStructures(), handlers);
    }

    /// <summary>
    /// Writes the two coordinates by child key rather than by position, unlike GetPointValue; a
    /// point whose children lack the two PointKeys names makes UpdateElements throw.
    /// </summary>
    private static void WritePoint(KeyedStreamBlock descriptorItem, double value1, double value2)
    {
        VectorOriginDescriptor.OriginPointWriter data = new VectorOriginDescriptor.OriginPointWriter();
        data.X = value1;
        data.Y = value2;

        ClassDefinition classItem = descriptorItem as ClassDefinition;
        if (classItem == null)
            throw new PsdImageException(string.Format("Can not cast {0} to class object ", descriptorItem.GetKeyName().GetClassName()));

        var handlers = new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { "originBoxCorners0x", data.WriteX },
            { "originBoxCorners0y", data.WriteY }
        };

        UpdateElements(classItem.GetKeyName().GetClassName(), classItem.GetStructures(), handlers);
    }

    /// <summary>
    /// Only values are set here, with no SetUnitType call; units come from the existing child or
    /// from CreateShapeBox.
    /// </summary>
    private static void WriteShapeBox(ClassDefinition c_queue, QuadRect value)
    {
        VectorOriginDescriptor.ShapeBoxWriter point = new VectorOriginDescriptor.ShapeBoxWriter();
        point.Source = value;
        var handlers = new Dictionary<string, Action<KeyedStreamBlock>>
        {
            { "keyOriginType", point.WriteQuadVersion },
            { "Top ", point.WriteTop },
            { "Left", point.WriteLeft },
            { "Btom", point.WriteBottom },
            { "Rght", point.WriteRight }
        };

        UpdateElements(c_queue.GetKeyName().GetClassName(), c_queue.GetStructures(), handlers);
    }

    /// <summary>
    /// Every call in this class goes through this overload, so no key is ever treated as optional.
    /// </summary>
    private static void UpdateElements(string className, KeyedStreamBlock[] elements, Dictionary<string, Action<KeyedStreamBlock>> updators)
    {
        UpdateElements(className, elements, updators, null);
    }

    /// <summary>
    /// Dispatches each child to the action registered for its key name, then checks that every
    /// registered key was matched by at least one child.
    /// </summary>
    private static void UpdateElements(string className, KeyedStreamBlock[] elements, Dictionary<string, Action<KeyedStreamBlock>> updators, string[] optionalKeys)
    {
        // Copy of the handler keys; each key matched by a child is struck off, and any key still
        // left at the end marks a missing child.
        List<string> updatableKeys = new List<string>(updators.Keys);

        foreach (var ae in elements)
        {
            string elementClassId = ae.GetKeyName().GetClassName();
            updatableKeys.Remove(elementClassId);
            try
            {
                // The dictionary indexer throws KeyNotFoundException for a key with no action, and
                // the catch below turns that into a no-op. A child key seen twice runs its action
                // twice, so for readers the later value wins.
                updators[elementClassId].Invoke(ae);
            }
            catch (KeyNotFoundException)
            {
                // Unknown class ids are kept as they are
            }
            catch (InvalidCastException e)
            {
                // Casts inside the actions fail with InvalidCastException; it is rewrapped with
                // the offending key and the parent name, keeping the original as the inner
                // exception.
                throw new PsdImageException(string.Format("Descriptor item with class id \"{0}\" has incorrect datatype for class object \"{1}\"", elementClassId, className), e);
            }
        }

        if (optionalKeys != null)
        {
            foreach (string key in optionalKeys)
                updatableKeys.Remove(key);
        }

        // Any registered key without a matching child fails the whole read or write.
        if (updatableKeys.Count > 0)
            throw new PsdImageException(string.Format("Can not find elements with keys \"{0}\" in descriptor item with class id \"{1}\"", className.TrimEnd('\0'), string.Join(", ", updatableKeys.ToArray())));
    }

    /// <summary>
    /// Appends a freshly built top list after any existing items, keeping their order, and records
    /// it in topListStructure so that later UpdateFields calls update it in place.
    /// </summary>
    private void CreateItems()
    {
        List<KeyedStreamBlock> list = new List<KeyedStreamBlock>(this.items ?? new KeyedStreamBlock[0]);
        list.Add(topListStructure = CreateTopListStructure());
        this.items = list.ToArray();
    }

    /// <summary>
    /// Does nothing until settings exist. With no known top list it builds and appends one;
    /// otherwise it only replaces the Types of the existing list, which is the same object held in
    /// items, so items need not be rebuilt.
    /// </summary>
    private void UpdateFields()
    {
        if (shapeOriginSettings == null)
            return;

        if (items == null || topListStructure == null)
            CreateItems();
        else
            topListStructure.Types = CreateElementTypes().ToArray();
    }

    /// <summary>
    /// The list is keyed "null", the key LoadSettings looks for when reading items back.
    /// </summary>
    private ContainerRecord CreateTopListStructure()
    {
        List<KeyedStreamBlock> elementTypes = CreateElementTypes();
        ContainerRecord result = new ContainerRecord(new ClassIdentifier("null"));
        result.Types = elementTypes.ToArray();
        return result;
    }

    /// <summary>
    /// Produces one structure per settings entry, in array order. A cached structure is rewritten
    /// only when its entry reports IsChanged, and an unknown id gets a new structure. The cache is
    /// then swapped for a map of just these ids, which drops structures of removed entries; two
    /// entries with the same instance id make dict.Add throw ArgumentException.
    /// </summary>
    private List<KeyedStreamBlock> CreateElementTypes()
    {
        ClassDefinition c_queue;
        List<KeyedStreamBlock> elementTypes = new List<KeyedStreamBlock>();
        // UpdateFields has already returned when settings are null, so this getter does not throw
        // when reached from there.
        if (GetShapeOriginSettings() != null)
        {
            Dictionary<Guid, ClassDefinition> dict = new Dictionary<Guid, ClassDefinition>(GetShapeOriginSettings().Length);
            foreach (var item in GetShapeOriginSettings())
            {
                if (structureDictionary.ContainsKey(item.GetInstanceId()))
                {
                    c_queue = structureDictionary[item.GetInstanceId()];
                    if (item.IsChanged())
                        UpdateStructure(c_queue, item);
                }
                else
                    c_queue = CreateStructure(item);
                elementTypes.Add(c_queue);

                dict.Add(item.GetInstanceId(), c_queue);
            }
            structureDictionary = dict;
        }
        return elementTypes;
    }

    /// <summary>
    /// The new structure takes this descriptor's classId and className and starts with no children.
    /// It is cached first, then UpdateStructure fills it from the entry with freshly created
    /// children.
    /// </summary>
    private ClassDefinition CreateStructure(ShapeParameters item)
    {
        ClassDefinition c = new ClassDefinition(ClassIdentifier.CreateDefault(), classId, className, new KeyedStreamBlock[0]);
        structureDictionary.Add(item.GetInstanceId(), c);
        UpdateStructure(c, item);
        return c;
    }

    /// <summary>
    /// Only the first block keyed "null" is read. It must be a ContainerRecord whose Types entries
    /// are all ClassDefinitions, or the casts throw. Each entry becomes a ShapeParameters cached
    /// against its instance id together with the structure it came from, so an unedited entry is
    /// written back from that same structure. Other blocks stay in items untouched.
    /// </summary>
    private void LoadSettings(KeyedStreamBlock[] elements)
    {
        topListStructure = null;
        structureDictionary = new Dictionary<Guid, ClassDefinition>();
        List<ShapeParameters> result = new List<ShapeParameters>();
        foreach (KeyedStreamBlock tmpItem in elements)
        {
            if (tmpItem.GetKeyName().GetClassName() != "null")
                continue;

            ContainerRecord obj = (ContainerRecord)tmpItem;
            // A second "null" block ends the scan; note that it has already been cast above before
            // this check.
            if (topListStructure != null)
                break;

            topListStructure = obj;
            for (int j = 0; j < obj.Types.Length; j++)
            {
                ClassDefinition c = (ClassDefinition)obj.Types[j];
                ShapeParameters layer = CreateShapeParameters(c);

                structureDictionary.Add(layer.GetInstanceId(), c);
                result.Add(layer);
            }
        }
        // Without a "null" list this is an empty array, not null. topListStructure also stays
        // null, so the next UpdateFields adds a newly built list to items.
        shapeOriginSettings = result.ToArray();
    }

    /// <summary>
    /// A null items array adds nothing; each non-null item adds its own GetAlignment value,
    /// matching the null-skipping loop in WriteBody.
    /// </summary>
    private int AddItemsLength(int length)
    {
        if (GetItems() != null)
        {
            foreach (KeyedStreamBlock item in GetItems())
            {
                if (item != null)
                    length += item.GetAlignment();
            }
        }

        return length;
    }

    /// <summary>
    /// Holds the result that its methods, registered as UpdateElements actions, fill one child at a
    /// time; the version comes from an IntegerBlock and each radius from a pixel UnitValue2.
    /// </summary>
    private sealed class RadiiRectangleReader
    {
        public RectangleCorners Result;
        internal void ReadQuadVersion(KeyedStreamBlock e)
        {
            Result.QuadVersion = ((IntegerBlock)e).GetValue();
        }

        internal void ReadTopLeft(KeyedStreamBlock e)
        {
            Result.TopLeft = VectorOriginDescriptor.GetPixelValue(e);
        }

        internal void ReadTopRight(KeyedStreamBlock e)
        {
            Result.TopRight = VectorOriginDescriptor.GetPixelValue(e);
        }

        internal void ReadBottomRight(KeyedStreamBlock e)
        {
            Result.BottomRight = VectorOriginDescriptor.GetPixelValue(e);
        }

        internal void ReadBottomLeft(KeyedStreamBlock e)
        {
            Result.BottomLeft = VectorOriginDescriptor.GetPixelValue(e);
        }
    }

    /// <summary>
    /// Same role for the shape box: the quad version comes from an IntegerBlock and each edge from
    /// a pixel UnitValue2.
    /// </summary>
    private sealed class ShapeBoxReader
    {
        public QuadRect Result;
        internal void ReadQuadVersion(KeyedStreamBlock e)
        {
            Result.QuadVersion = ((IntegerBlock)e).GetValue();
        }

        internal void ReadTop(KeyedStreamBlock e)
        {
            Result.Top = VectorOriginDescriptor.GetPixelValue(e);
        }

        internal void ReadLeft(KeyedStreamBlock e)
        {
            Result.Left = VectorOriginDescriptor.GetPixelValue(e);
        }

        internal void ReadBottom(KeyedStreamBlock e)
        {
            Result.Bottom = VectorOriginDescriptor.GetPixelValue(e);
        }

        internal void ReadRight(KeyedStreamBlock e)
        {
            Result.Right = VectorOriginDescriptor.GetPixelValue(e);
        }
    }

    /// <summary>
    /// Used by WriteTransform; each method copies one member of Source into a NumericAttribute
    /// child, and a child of another type throws InvalidCastException.
    /// </summary>
    private sealed class TransformValueReader
    {
        public AffineMatrix Source;
        internal void ReadXx(KeyedStreamBlock v)
        {
            ((NumericAttribute)v).SetValue(Source.ScaleX);
        }

        internal void ReadXy(KeyedStreamBlock v)
        {
            ((NumericAttribute)v).SetValue(Source.ShearY);
        }

        internal void ReadYx(KeyedStreamBlock v)
        {
            ((NumericAttribute)v).SetValue(Source.ShearX);
        }

        internal void ReadYy(KeyedStreamBlock v)
        {
            ((NumericAttribute)v).SetValue(Source.ScaleY);
        }

        internal void ReadTx(KeyedStreamBlock v)
        {
            ((NumericAttribute)v).SetValue(Source.TranslateX);
        }

        internal void ReadTy(KeyedStreamBlock v)
        {
            ((NumericAttribute)v).SetValue(Source.TranslateY);
        }
    }

    /// <summary>
    /// Each method fills one x,y pair of Result through ref arguments to GetPointValue, so Result
    /// must have at least eight slots.
    /// </summary>
    private sealed class BoxCornersReader
    {
        public double[] Result;
        internal void ReadCorner0(KeyedStreamBlock a)
        {
            VectorOriginDescriptor.GetPointValue(a, ref Result[0], ref Result[1]);
        }

        internal void ReadCorner1(KeyedStreamBlock a)
        {
            VectorOriginDescriptor.GetPointValue(a, ref Result[2], ref Result[3]);
        }

        internal void ReadCorner2(KeyedStreamBlock a)
        {
            VectorOriginDescriptor.GetPointValue(a, ref Result[4], ref Result[5]);
        }

        internal void ReadCorner3(KeyedStreamBlock a)
        {
            VectorOriginDescriptor.GetPointValue(a, ref Result[6], ref Result[7]);
        }
    }

    /// <summary>
    /// Used by ReadTransform; each method reads one numeric child into one member of Result.
    /// </summary>
    private sealed class TransformPointReader
    {
        public AffineMatrix Result;
        internal void ReadXx(KeyedStreamBlock e)
        {
            Result.ScaleX = VectorOriginDescriptor.GetDoubleValue(e);
        }

        internal void ReadXy(KeyedStreamBlock e)
        {
            Result.ShearY = VectorOriginDescriptor.GetDoubleValue(e);
        }

        internal void ReadYx(KeyedStreamBlock e)
        {
            Result.ShearX = VectorOriginDescriptor.GetDoubleValue(e);
        }

        internal void ReadYy(KeyedStreamBlock e)
        {
            Result.ScaleY = VectorOriginDescriptor.GetDoubleValue(e);
        }

        internal void ReadTx(KeyedStreamBlock e)
        {
            Result.TranslateX = VectorOriginDescriptor.GetDoubleValue(e);
        }

        internal void ReadTy(KeyedStreamBlock e)
        {
            Result.TranslateY = VectorOriginDescriptor.GetDoubleValue(e);
        }
    }

    /// <summary>
    /// Used by WriteRadiiRectangle; each method copies one value of Source into an IntegerBlock or
    /// UnitValue2 child.
    /// </summary>
    private sealed class RadiiRectangleWriter
    {
        public RectangleCorners Source;
        internal void WriteQuadVersion(KeyedStreamBlock v)
        {
            ((IntegerBlock)v).SetValue(Source.QuadVersion);
        }

        internal void WriteTopLeft(KeyedStreamBlock v)
        {
            ((UnitValue2)v).SetValue(Source.TopLeft);
        }

        internal void WriteTopRight(KeyedStreamBlock v)
        {
            ((UnitValue2)v).SetValue(Source.TopRight);
        }

        internal void WriteBottomLeft(KeyedStreamBlock v)
        {
            ((UnitValue2)v).SetValue(Source.BottomLeft);
        }

        internal void WriteBottomRight(KeyedStreamBlock v)
        {
            ((UnitValue2)v).SetValue(Source.BottomRight);
        }
    }

    /// <summary>
    /// Each method hands one x,y pair of Values to WritePoint, which fills that corner's two
    /// children.
    /// </summary>
    private sealed class BoxCornersWriter
    {
        public double[] Values;
        internal void ApplyCorner0(KeyedStreamBlock v)
        {
            VectorOriginDescriptor.WritePoint(v, Values[0], Values[1]);
        }

        internal void ApplyCorner1(KeyedStreamBlock v)
        {
            VectorOriginDescriptor.WritePoint(v, Values[2], Values[3]);
        }

        internal void ApplyCorner2(KeyedStreamBlock v)
        {
            VectorOriginDescriptor.WritePoint(v, Values[4], Values[5]);
        }

        internal void ApplyCorner3(KeyedStreamBlock v)
        {
            VectorOriginDescriptor.WritePoint(v, Values[6], Values[7]);
        }
    }

    /// <summary>
    /// Used by WriteShapeBox; each method copies the quad version or one edge of Source into the
    /// matching child.
    /// </summary>
    private sealed class ShapeBoxWriter
    {
        public QuadRect Source;
        internal void WriteQuadVersion(KeyedStreamBlock v)
        {
            ((IntegerBlock)v).SetValue(Source.QuadVersion);
        }

        internal void WriteTop(KeyedStreamBlock e)
        {
            ((UnitValue2)e).SetValue(Source.Top);
        }

        internal void WriteLeft(KeyedStreamBlock e)
        {
            ((UnitValue2)e).SetValue(Source.Left);
        }

        internal void WriteBottom(KeyedStreamBlock e)
        {
            ((UnitValue2)e).SetValue(Source.Bottom);
        }

        internal void WriteRight(KeyedStreamBlock e)
        {
            ((UnitValue2)e).SetValue(Source.Right);
        }
    }

    /// <summary>
    /// Carries one point's coordinates for WritePoint: X goes to the child named
    /// "originBoxCorners0x" and Y to the child named "originBoxCorners0y".
    /// </summary>
    private sealed class OriginPointWriter
    {
        public double X;
        public double Y;
        internal void WriteX(KeyedStreamBlock e)
        {
            ((NumericAttribute)e).SetValue(X);
        }

        internal void WriteY(KeyedStreamBlock e)
        {
            ((NumericAttribute)e).SetValue(Y);
        }
    }
}
