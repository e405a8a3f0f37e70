/// <summary>
/// Holds the converters used to move image data between typed fill objects and keyed descriptor
/// blocks, plus a few small support types. DoublePoint2 is a pair of doubles that is written as two
/// big-endian 8-byte values after a default header, and can be rebuilt from those 16 bytes.
/// PsdDescriptorConverter has three kinds of method for solid, gradient and pattern fills:
/// BuildDescriptors creates new child blocks from a fill, ReadDescriptors walks a ClassDefinition's
/// children and copies values into the fill by key name, and WriteDescriptors updates existing
/// children in place. Build, read and write compare keys through the same StringDecoder codes, so a
/// key changed in one place must change in all three. Colors are read as RGB, CMYK or single-value
/// gray, and blend modes are mapped between BlendModeKind and name strings in both directions.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class DoublePoint2 : ResourceBase
{
    private double x;
    private double y;

    /// <summary>
    /// Assigns through the X and Y properties rather than the fields, so any logic later added to
    /// the setters also applies here.
    /// </summary>
    public DoublePoint2(double xValue, double yValue)
    {
        X = xValue;
        Y = yValue;
    }

    /// <summary>
    /// Rebuilds a point from the 16-byte body that WriteBody emits after its header.
    /// </summary>
    public DoublePoint2(byte[] data)
    {
        // Only an exact length of 16 is accepted; 15 or 17 bytes throw ResourceException2, and a
        // null array fails on the Length access before the check can throw.
        if (data.Length != 16)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312979065));
        }
        // X is read from bytes 0 to 7 and Y from bytes 8 to 15, each as a big-endian double,
        // matching the order WriteBody writes them.
        X = ByteOrderConverter.ReadDoubleBigEndian(data, 0);
        Y = ByteOrderConverter.ReadDoubleBigEndian(data, 8);
    }

    /// <summary>
    /// Because the class opts in to Json.NET serialization, X and Y, which carry JsonProperty, are
    /// the serialized members of those shown here; the private fields x and y are not serialized
    /// themselves.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public double X
    {
        get
        {
            return x;
        }
        set
        {
            x = value;
        }
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public double Y
    {
        get
        {
            return y;
        }
        set
        {
            y = value;
        }
    }

    /// <summary>
    /// Each of the four codes is a constant, so every instance reports the same values whatever its
    /// X and Y.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFirstCode() => 943868237;
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSecondCode() => 1719169648;
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetThirdCode() => 16;
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFourthCode() => 5;

    /// <summary>
    /// Writes the default header first and then X and Y as 8 big-endian bytes each, the same order
    /// and encoding the byte-array constructor reads, so the 16 bytes after the header round-trip.
    /// </summary>
    public override void WriteBody(SelneNo.StreamContainer stream, int version)
    {
        WriteDefaultHeader(stream);
        byte[] xBytes = ByteOrderConverter.DoubleToBigEndianBytes(X);
        byte[] yBytes = ByteOrderConverter.DoubleToBigEndianBytes(Y);

        stream.Write(xBytes);
        stream.Write(yBytes);
    }
}

[TagAttribute]
internal sealed class ResourceNameSource : ColorEntry
{
    /// <summary>
    /// Overrides the ColorEntry member with one fixed decoded string, the same for every instance.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string __nd0c16804cceaaf90fd091a74() => StringDecoder.DecodeString(312958307);
}

[TagAttribute]
internal static class PsdDescriptorConverter
{
    /// <summary>
    /// Appends one RGB color descriptor built from the fill's R, G and B; the alpha channel of
    /// fill.Color is not written.
    /// </summary>
    public static void BuildDescriptors(SolidColorFill fill, System.Collections.Generic.List<KeyedStreamBlock> descriptors)
    {
        // Items are gathered in a local list and appended in one AddRange, so if building one of
        // them throws, the caller's list is left unchanged.
        var items = new System.Collections.Generic.List<KeyedStreamBlock>();

        SelneNo.Color color = fill.Color;
        byte red = color.R;
        byte green = color.G;
        items.Add(CreateRgbDescriptor(red, green, color.B));
        descriptors.AddRange(items);
    }

    /// <summary>
    /// Appends seven blocks in this order: color, gradient document, angle, gradient type, and
    /// three flags. The angle and the flags get constant values here; WriteDescriptors later sets
    /// the same kinds of record from the fill when it updates an existing descriptor.
    /// </summary>
    public static void BuildDescriptors(GradientFill fill, System.Collections.Generic.List<KeyedStreamBlock> descriptors)
    {
        var items = new System.Collections.Generic.List<KeyedStreamBlock>();

        SelneNo.Color color = fill.Color;
        byte red = color.R;
        byte green = color.G;
        items.Add(CreateRgbDescriptor(red, green, color.B));
        // The gradient document carries the fill's name and both its color and transparency stop
        // collections, which ReadDescriptors later turns back into arrays.
        items.Add(GradientDocument.CreateDocument(fill.GradientName, StringDecoder.DecodeString(312975271), 4096.0, fill.ColorPoints, fill.TransparencyPoints));
        UnitValue2 angle = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975290)));
        // The angle is always 45 here, whatever fill.Angle holds.
        angle.SetValue(45);
        items.Add(angle);
        // The enum value comes from GradientTypeName, so a GradientKind outside its six cases
        // produces a record whose enum name is an empty string.
        items.Add(new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312975281)), new ClassIdentifier(StringDecoder.DecodeString(312975172)), GradientTypeName(fill.GradientType)));
        BoolRecord reverse = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975195)));
        reverse.SetFlag(true);
        items.Add(reverse);
        BoolRecord dither = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975214)));
        dither.SetFlag(true);
        items.Add(dither);
        BoolRecord alignWithLayer = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975205)));
        alignWithLayer.SetFlag(false);
        items.Add(alignWithLayer);
        descriptors.AddRange(items);
    }

    /// <summary>
    /// Delegates all pattern blocks to PatternFill.BuildPatternShapes; the offsets are narrowed
    /// from double to float with Convert.ToSingle, so a value such as 0.1 is stored only to float
    /// precision.
    /// </summary>
    public static void BuildDescriptors(PatternFill fill, System.Collections.Generic.List<KeyedStreamBlock> descriptors)
    {
        System.Collections.Generic.IEnumerable<KeyedStreamBlock> shapes = PatternFill.BuildPatternShapes(fill.PointType, fill.Color, fill.PatternName, fill.PatternId, fill.Scale, fill.Linked, new SelneNo.PointF(System.Convert.ToSingle(fill.HorizontalOffset), System.Convert.ToSingle(fill.VerticalOffset)));
        descriptors.AddRange(shapes);
    }

    /// <summary>
    /// Casts block to ClassDefinition, which throws InvalidCastException for any other block type.
    /// Only the color child is read; if the key appears more than once the last one wins, and a
    /// fill with no color child keeps its current color.
    /// </summary>
    public static void ReadDescriptors(SolidColorFill fill, KeyedStreamBlock block)
    {
        foreach (KeyedStreamBlock item in ((ClassDefinition)block).GetStructures())
        {
            if (item.GetKeyName().GetClassName() == StringDecoder.DecodeString(312975246))
            {
                ClassDefinition colorDescriptor = (ClassDefinition)item;
                fill.Color = ToColor(colorDescriptor);
            }
        }
    }

    /// <summary>
    /// Dispatches each child on its key name and copies the value into the matching fill property.
    /// Children with unknown keys are ignored, a repeated key means the last one wins, and
    /// properties with no matching child keep their previous values.
    /// </summary>
    public static void ReadDescriptors(GradientFill fill, KeyedStreamBlock block)
    {
        foreach (KeyedStreamBlock item in ((ClassDefinition)block).GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            // A child without a key name is skipped; otherwise it would simply fail every
            // comparison below.
            if (key == null)
            {
                continue;
            }

            if (key == StringDecoder.DecodeString(312975246))
            {
                ClassDefinition colorDescriptor = (ClassDefinition)item;
                fill.Color = ToColor(colorDescriptor);
            }
            else if (key == StringDecoder.DecodeString(312975224))
            {
                // The gradient child is parsed once and both stop lists are copied to arrays, so
                // the fill does not hold the parser's own collections.
                GradientDocument gradient = GradientDocument.FromDocument((ClassDefinition)item);
                fill.ColorPoints = gradient.GetColorStops().ToArray();
                fill.TransparencyPoints = gradient.GetOpacityStops().ToArray();
                fill.GradientName = gradient.GetName();
            }
            else if (key == StringDecoder.DecodeString(312975290))
            {
                UnitValue2 angle = (UnitValue2)item;
                // The angle is stored as returned by GetValue, with no rounding.
                fill.Angle = angle.GetValue();
            }
            else if (key == StringDecoder.DecodeString(312975281))
            {
                EnumTypeRecord gradientType = (EnumTypeRecord)item;
                fill.GradientType = PixelBufferOps.GetGradientType(gradientType);
            }
            else if (key == StringDecoder.DecodeString(312975195))
            {
                BoolRecord reverse = (BoolRecord)item;
                fill.Reverse = reverse.GetFlag();
            }
            else if (key == StringDecoder.DecodeString(312975214))
            {
                BoolRecord dither = (BoolRecord)item;
                fill.Dither = dither.GetFlag();
            }
            else if (key == StringDecoder.DecodeString(312975205))
            {
                BoolRecord alignWithLayer = (BoolRecord)item;
                fill.AlignWithLayer = alignWithLayer.GetFlag();
            }
            else if (key == StringDecoder.DecodeString(312975119))
            {
                Offset3 offset = Offset3.FromShape((ClassDefinition)item);
                fill.HorizontalOffset = offset.Horizontal;
                fill.VerticalOffset = offset.Vertical;
            }
            else if (key == StringDecoder.DecodeString(312975106))
            {
                UnitValue2 scale = (UnitValue2)item;
                // The cast to int truncates toward zero, so a stored scale of 99.7 becomes 99 and
                // -0.5 becomes 0.
                fill.Scale = (int)scale.GetValue();
            }
        }
    }

    /// <summary>
    /// Reads every child through ReadDescriptor, so the pattern key handling lives in one place and
    /// can also be applied to a single block.
    /// </summary>
    public static void ReadDescriptors(PatternFill fill, KeyedStreamBlock block)
    {
        foreach (KeyedStreamBlock item in ((ClassDefinition)block).GetStructures())
        {
            ReadDescriptor(fill, item);
        }
    }

    /// <summary>
    /// Copies one child into the fill according to its key; unknown keys are ignored and a block
    /// without a key name returns at once. Each cast throws InvalidCastException if the block under
    /// a known key has another type.
    /// </summary>
    public static void ReadDescriptor(PatternFill fill, KeyedStreamBlock block)
    {
        var key = block.GetKeyName().GetClassName();
        if (key == null)
        {
            return;
        }

        if (key == StringDecoder.DecodeString(312975129))
        {
            // PointType keeps the enum's class-name string as is; WriteDescriptors wraps it in a
            // new ClassIdentifier to write it back.
            fill.PointType = ((EnumTypeRecord)block).GetEnumName().GetClassName();
        }
        else if (key == StringDecoder.DecodeString(312975246))
        {
            fill.Color = ToColor((ClassDefinition)block);
        }
        else if (key == StringDecoder.DecodeString(312975148))
        {
            ClassDefinition pattern = (ClassDefinition)block;
            // The pattern child is a nested class whose own children hold the name and identifier,
            // so it is walked separately by ReadPattern.
            ReadPattern(fill, pattern);
        }
        else if (key == StringDecoder.DecodeString(312975106))
        {
            // Stored as returned, without the int truncation that the gradient reader applies to
            // its scale.
            fill.Scale = ((UnitValue2)block).GetValue();
        }
        else if (key == StringDecoder.DecodeString(312975139))
        {
            fill.Linked = ((BoolRecord)block).GetFlag();
        }
        else if (key == StringDecoder.DecodeString(312975205))
        {
            fill.AlignWithLayer = ((BoolRecord)block).GetFlag();
        }
        else if (key == StringDecoder.DecodeString(312975119) || key == StringDecoder.DecodeString(312975158))
        {
            // Two different keys are both read as an offset shape, so either spelling ends in the
            // same fill.SetOffset call.
            fill.SetOffset(Offset3.FromShape((ClassDefinition)block));
        }
    }

    /// <summary>
    /// Takes only the name and identifier text children of the nested pattern block; other children
    /// are skipped, and the text is stored without the '\0' trimming that WritePatternIdentity
    /// applies when writing.
    /// </summary>
    public static void ReadPattern(PatternFill fill, ClassDefinition pattern)
    {
        foreach (KeyedStreamBlock item in pattern.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            if (key == StringDecoder.DecodeString(312975050))
            {
                StringValueItem name = (StringValueItem)item;
                fill.PatternName = name.GetText();
            }
            else if (key == StringDecoder.DecodeString(312975041))
            {
                StringValueItem id = (StringValueItem)item;
                fill.PatternId = id.GetText();
            }
        }
    }

    /// <summary>
    /// Updates children that already exist in descriptor and never adds or removes any, so a fill
    /// value is written only if a child with its key is already present. Children without a key
    /// name or with an unknown key are left untouched.
    /// </summary>
    public static void WriteDescriptors(GradientFill fill, ClassDefinition descriptor)
    {
        foreach (KeyedStreamBlock item in descriptor.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            if (key == null)
            {
                continue;
            }

            if (key == StringDecoder.DecodeString(312975246))
            {
                // This assumes the existing color descriptor's first three children are numeric
                // red, green and blue in that order, as CreateRgbDescriptor builds them. A
                // one-child grayscale descriptor gets its single gray value.
                WriteColorDescriptor((ClassDefinition)item, fill.Color);
            }
            else if (key == StringDecoder.DecodeString(312975224))
            {
                // The gradient child is handed to fill.ApplyTransform, which changes that
                // ClassDefinition itself rather than returning a new one.
                fill.ApplyTransform((ClassDefinition)item);
            }
            else if (key == StringDecoder.DecodeString(312975290))
            {
                ((UnitValue2)item).SetValue(fill.Angle);
            }
            else if (key == StringDecoder.DecodeString(312975281))
            {
                ((EnumTypeRecord)item).SetEnumName(GradientTypeName(fill.GradientType));
            }
            else if (key == StringDecoder.DecodeString(312975195))
            {
                ((BoolRecord)item).SetFlag(fill.Reverse);
            }
            else if (key == StringDecoder.DecodeString(312975214))
            {
                ((BoolRecord)item).SetFlag(fill.Dither);
            }
            else if (key == StringDecoder.DecodeString(312975205))
            {
                ((BoolRecord)item).SetFlag(fill.AlignWithLayer);
            }
            else if (key == StringDecoder.DecodeString(312975119))
            {
                // The offset child goes through the same fill.ApplyTransform call as the gradient
                // child above.
                fill.ApplyTransform((ClassDefinition)item);
            }
            else if (key == StringDecoder.DecodeString(312975106))
            {
                ((UnitValue2)item).SetValue(fill.Scale);
            }
        }
    }

    /// <summary>
    /// Same in-place update scheme as the gradient overload: only children already in descriptor
    /// are changed, matched by key name.
    /// </summary>
    public static void WriteDescriptors(PatternFill fill, ClassDefinition descriptor)
    {
        foreach (KeyedStreamBlock item in descriptor.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            if (key == null)
            {
                continue;
            }

            if (key == StringDecoder.DecodeString(312975129))
            {
                ((EnumTypeRecord)item).SetEnumName(new ClassIdentifier(fill.PointType));
            }
            else if (key == StringDecoder.DecodeString(312975246))
            {
                // This writes the color the same way.
                WriteColorDescriptor((ClassDefinition)item, fill.Color);
            }
            else if (key == StringDecoder.DecodeString(312975148))
            {
                ClassDefinition pattern = (ClassDefinition)item;
                // The nested pattern block's name and identifier children are rewritten by
                // WritePatternIdentity, which normalises trailing '\0' characters.
                WritePatternIdentity(fill, pattern);
            }
            else if (key == StringDecoder.DecodeString(312975106))
            {
                ((UnitValue2)item).SetValue(fill.Scale);
            }
            else if (key == StringDecoder.DecodeString(312975139))
            {
                ((BoolRecord)item).SetFlag(fill.Linked);
            }
            else if (key == StringDecoder.DecodeString(312975119) || key == StringDecoder.DecodeString(312975158))
            {
                fill.GetOffset().ApplyToChildren();
            }
        }
    }

    /// <summary>
    /// Builds a nested pattern class with the name child first and the identifier child second,
    /// using the same code for both of the class's identifiers. ReadPattern and
    /// WritePatternIdentity find children by key, so they don't depend on this order. The texts are
    /// stored exactly as passed, with no trimming.
    /// </summary>
    public static ClassDefinition CreatePatternDescriptor(string name, string id)
    {
        StringValueItem nameItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975050)));
        nameItem.SetText(name);
        StringValueItem idItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975041)));
        idItem.SetText(id);

        return new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312975148)), new ClassIdentifier(StringDecoder.DecodeString(312975148)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[]
        {
            nameItem,
            idItem
        });
    }

    /// <summary>
    /// Maps six GradientKind values to enum names. Any other value falls through the switch and
    /// yields a ClassIdentifier over string.Empty instead of throwing. Angle uses the same code as
    /// the angle record key in the gradient descriptors.
    /// </summary>
    public static ClassIdentifier GradientTypeName(GradientKind kind)
    {
        string name = string.Empty;
        switch (kind)
        {
            case GradientKind.Linear:
                name = StringDecoder.DecodeString(312975060);
                break;
            case GradientKind.Radial:
                name = StringDecoder.DecodeString(312975083);
                break;
            case GradientKind.Angle:
                name = StringDecoder.DecodeString(312975290);
                break;
            case GradientKind.Reflected:
                name = StringDecoder.DecodeString(312975102);
                break;
            case GradientKind.Diamond:
                name = StringDecoder.DecodeString(312975093);
                break;
            case GradientKind.ShapeBurst:
                name = StringDecoder.DecodeString(312974984);
                break;
        }
        return new ClassIdentifier(name);
    }

    /// <summary>
    /// Chooses the color model from the children: one child is gray, a full set of red, green and
    /// blue keys is RGB, four or more children without those keys are CMYK, and anything else
    /// throws PsdImageException.
    /// </summary>
    public static SelneNo.Color ToColor(ClassDefinition descriptor)
    {
        KeyedStreamBlock[] items = descriptor.GetStructures();
        // A single child is taken as gray without checking its key; it must be a NumericAttribute
        // or the cast throws.
        if (items.Length == 1)
        {
            double gray = ((NumericAttribute)items[0]).GetValue();
            // The gray value runs from 0 to 100 and is turned into a curve parameter t = 1 - gray
            // / 100, so gray 100 gives t = 0 and gray 25 gives t = 0.75; the curve value is
            // rounded to the nearest integer level.
            int level = (int)System.Math.Round(CurveInterpolator.EvaluateQuadratic(0, 171.95925, 255, 1 - (gray / 100)));
            return SelneNo.Color.FromArgb(level, level, level);
        }
        // Children are indexed by key name; Dictionary.Add throws ArgumentException on a repeated
        // key and ArgumentNullException on a child with no key name.
        System.Collections.Generic.Dictionary<string, KeyedStreamBlock> components = new System.Collections.Generic.Dictionary<string, KeyedStreamBlock>(items.Length);
        foreach (KeyedStreamBlock item in items)
        {
            components.Add(item.GetKeyName().GetClassName(), item);
        }
        // RGB is tested first, so a descriptor that has the red, green and blue keys is read as
        // RGB even if it has four or more children.
        if (components.ContainsKey(StringDecoder.DecodeString(312975001)) && components.ContainsKey(StringDecoder.DecodeString(312975020)) && components.ContainsKey(StringDecoder.DecodeString(312975011)))
        {
            return ToRgbColor(components);
        }
        else if (items.Length >= 4)
        {
            // Four or more children are enough to try CMYK; ToCmykColor then throws if any of its
            // four keys is missing.
            return ToCmykColor(components);
        }
        else
        {
            // Two or three children without all of the RGB keys end here.
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312975030));
        }
    }

    /// <summary>
    /// Only Grayscale gets the one-child gray form; every other color mode, CMYK included, gets the
    /// three-child RGB descriptor.
    /// </summary>
    public static ClassDefinition ToDescriptor(SelneNo.Color color, SelneNo.FileFormats.Psd.ColorModes colorMode)
    {
        if (colorMode == SelneNo.FileFormats.Psd.ColorModes.Grayscale)
        {
            // Weights the channels with the BT.709 luma coefficients, which add up to 1.0, so
            // white (255, 255, 255) gives 255 and pure red (255, 0, 0) gives 54.213.
            double luminance = (0.2126 * color.R) + (0.7152 * color.G) + (0.0722 * color.B);
            double gray = CurveInterpolator.SolveQuadraticParameter(0, 171.95925, 255, luminance);
            gray = (1 - gray) * 100;
            // Clamps to the 0 to 100 range ToColor expects; for example, a curve parameter of 1.05
            // gives -5, which becomes 0.
            gray = gray > 100 ? 100 : gray < 0 ? 0 : gray;
            // The gray child gets a key of its own and the class a different class identifier from
            // the RGB form; ToColor recognises the gray form by its single child, not by these
            // keys.
            NumericAttribute grayItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312974893)));
            grayItem.SetValue(gray);
            return new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312975246)), new ClassIdentifier(StringDecoder.DecodeString(312974880)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[]
            {
                grayItem
            });
        }
        else
        {
            return CreateRgbDescriptor(color.R, color.G, color.B);
        }
    }

    /// <summary>
    /// The children are always red, green, blue in that order, and WriteColorDescriptor relies on
    /// that order when it updates a color descriptor by index.
    /// </summary>
    public static ClassDefinition CreateRgbDescriptor(byte red, byte green, byte blue)
    {
        NumericAttribute redItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975001)));
        redItem.SetValue(red);
        NumericAttribute greenItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975020)));
        greenItem.SetValue(green);
        NumericAttribute blueItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975011)));
        blueItem.SetValue(blue);

        return new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312975246)), new ClassIdentifier(StringDecoder.DecodeString(312974903)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[]
        {
            redItem, greenItem, blueItem
        });
    }

    /// <summary>
    /// Compares the enum name with each known mode string using ordinal, case-sensitive
    /// string.Equals, and the first match wins. A null enum name throws NullReferenceException at
    /// the first comparison.
    /// </summary>
    public static BlendModeKind ParseColorSpace(EnumTypeRecord record)
    {
        string name = record.GetEnumName().GetClassName();
        BlendModeKind mode = BlendModeKind.Normal;
        if (name.Equals(StringDecoder.DecodeString(312975818)))
        {
            mode = BlendModeKind.Normal;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975809)))
        {
            mode = BlendModeKind.Dissolve;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975828)))
        {
            mode = BlendModeKind.Darken;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975851)))
        {
            mode = BlendModeKind.Multiply;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975870)))
        {
            mode = BlendModeKind.ColorBurn;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975861)))
        {
            mode = BlendModeKind.LinearBurn;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975746)))
        {
            mode = BlendModeKind.DarkerColor;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975760)))
        {
            mode = BlendModeKind.Lighten;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975783)))
        {
            mode = BlendModeKind.Screen;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975802)))
        {
            mode = BlendModeKind.ColorDodge;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975793)))
        {
            mode = BlendModeKind.LinearDodge;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975711)))
        {
            mode = BlendModeKind.LighterColor;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975722)))
        {
            mode = BlendModeKind.Overlay;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975713)))
        {
            mode = BlendModeKind.SoftLight;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975732)))
        {
            mode = BlendModeKind.HardLight;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975627)))
        {
            mode = BlendModeKind.VividLight;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975640)))
        {
            mode = BlendModeKind.LinearLight;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975654)))
        {
            mode = BlendModeKind.PinLight;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975673)))
        {
            mode = BlendModeKind.HardMix;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975563)))
        {
            mode = BlendModeKind.Difference;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975582)))
        {
            mode = BlendModeKind.Exclusion;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975573)))
        {
            mode = BlendModeKind.Subtract;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975612)))
        {
            mode = BlendModeKind.Divide;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975498)))
        {
            mode = BlendModeKind.Hue;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975489)))
        {
            mode = BlendModeKind.Saturation;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975246)))
        {
            mode = BlendModeKind.Color;
        }
        else if (name.Equals(StringDecoder.DecodeString(312975508)))
        {
            mode = BlendModeKind.Luminosity;
        }
        else if (name.Equals(FormatColorSpace(BlendModeKind.PassThrough)))
        {
            mode = BlendModeKind.PassThrough;
        }

        // Names not listed above return Normal.
        return mode;
    }

    /// <summary>
    /// Covers 28 kinds and uses the same code for each kind as ParseColorSpace does, so formatting
    /// a kind and parsing the result gives that kind back. Color shares its code with the color
    /// descriptor key.
    /// </summary>
    public static string FormatColorSpace(BlendModeKind mode)
    {
        switch (mode)
        {
            case BlendModeKind.Dissolve:
                return StringDecoder.DecodeString(312975809);

            case BlendModeKind.ColorDodge:
                return StringDecoder.DecodeString(312975802);

            case BlendModeKind.DarkerColor:
                return StringDecoder.DecodeString(312975746);

            case BlendModeKind.Divide:
                return StringDecoder.DecodeString(312975612);

            case BlendModeKind.Hue:
                return StringDecoder.DecodeString(312975498);

            case BlendModeKind.HardLight:
                return StringDecoder.DecodeString(312975732);

            case BlendModeKind.ColorBurn:
                return StringDecoder.DecodeString(312975870);

            case BlendModeKind.LinearBurn:
                return StringDecoder.DecodeString(312975861);

            case BlendModeKind.LinearLight:
                return StringDecoder.DecodeString(312975640);

            case BlendModeKind.HardMix:
                return StringDecoder.DecodeString(312975673);

            case BlendModeKind.Subtract:
                return StringDecoder.DecodeString(312975573);

            case BlendModeKind.Normal:
                return StringDecoder.DecodeString(312975818);

            case BlendModeKind.Lighten:
                return StringDecoder.DecodeString(312975760);

            case BlendModeKind.Saturation:
                return StringDecoder.DecodeString(312975489);

            case BlendModeKind.Luminosity:
                return StringDecoder.DecodeString(312975508);

            case BlendModeKind.Multiply:
                return StringDecoder.DecodeString(312975851);

            case BlendModeKind.Screen:
                return StringDecoder.DecodeString(312975783);

            case BlendModeKind.Overlay:
                return StringDecoder.DecodeString(312975722);

            case BlendModeKind.SoftLight:
                return StringDecoder.DecodeString(312975713);

            case BlendModeKind.Exclusion:
                return StringDecoder.DecodeString(312975582);

            case BlendModeKind.LinearDodge:
                return StringDecoder.DecodeString(312975793);

            case BlendModeKind.VividLight:
                return StringDecoder.DecodeString(312975627);

            case BlendModeKind.PinLight:
                return StringDecoder.DecodeString(312975654);

            case BlendModeKind.PassThrough:
                return StringDecoder.DecodeString(312975531);

            case BlendModeKind.LighterColor:
                return StringDecoder.DecodeString(312975711);

            case BlendModeKind.Darken:
                return StringDecoder.DecodeString(312975828);

            case BlendModeKind.Color:
                return StringDecoder.DecodeString(312975246);

            case BlendModeKind.Difference:
                return StringDecoder.DecodeString(312975563);
        }

        // Reached only by a value outside the 28 cases, such as an integer cast to BlendModeKind.
        throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312975545));
    }

    /// <summary>
    /// Updates only the color child of an existing descriptor in place; other children and a
    /// descriptor without a color child are left untouched.
    /// </summary>
    internal static void WriteColor(SolidColorFill fill, ClassDefinition descriptor)
    {
        foreach (KeyedStreamBlock item in descriptor.GetStructures())
        {
            if (item.GetKeyName().GetClassName() == StringDecoder.DecodeString(312975246))
            {
                // This writes the color the same way.
                WriteColorDescriptor((ClassDefinition)item, fill.Color);
            }
        }
    }

    /// <summary>
    /// Updates an existing color descriptor in place by child position rather than by key, so each
    /// child keeps its own key name.
    /// </summary>
    internal static void WriteColorDescriptor(ClassDefinition colorDescriptor, SelneNo.Color color)
    {
        KeyedStreamBlock[] children = colorDescriptor.GetStructures();
        if (children.Length == 1)
        {
            // The gray value is computed by ToDescriptor and copied across, so writing uses the
            // same luminance weights, curve constants and 0 to 100 clamp as building a new gray
            // descriptor.
            ClassDefinition gray = ToDescriptor(color, SelneNo.FileFormats.Psd.ColorModes.Grayscale);
            ((NumericAttribute)children[0]).SetValue(((NumericAttribute)gray.GetStructures()[0]).GetValue());
            return;
        }

        ((NumericAttribute)children[0]).SetValue(color.R);
        ((NumericAttribute)children[1]).SetValue(color.G);
        ((NumericAttribute)children[2]).SetValue(color.B);
    }

    /// <summary>
    /// Rewrites the name and identifier texts of an existing nested pattern block, matched by key;
    /// other children are left untouched.
    /// </summary>
    private static void WritePatternIdentity(PatternFill fill, ClassDefinition pattern)
    {
        foreach (KeyedStreamBlock item in pattern.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            if (key == StringDecoder.DecodeString(312975050))
            {
                StringValueItem nameItem = (StringValueItem)item;
                string name = fill.PatternName;
                // Trailing '\0' characters are removed before the suffix is appended, so padding
                // carried in a name that was read back is not written twice; a null name is passed
                // on as null.
                name = name != null ? name.TrimEnd('\0') + StringDecoder.DecodeString(312671224) : name;
                nameItem.SetText(name);
            }
            else if (key == StringDecoder.DecodeString(312975041))
            {
                StringValueItem idItem = (StringValueItem)item;
                string id = fill.PatternId;
                id = id != null ? id.TrimEnd('\0') + StringDecoder.DecodeString(312671224) : id;
                idItem.SetText(id);
            }
        }
    }

    /// <summary>
    /// Repeats the key check made by ToColor so the method throws a clear PsdImageException if
    /// called with incomplete components. The alpha is always 255.
    /// </summary>
    private static SelneNo.Color ToRgbColor(System.Collections.Generic.Dictionary<string, KeyedStreamBlock> components)
    {
        if (components.ContainsKey(StringDecoder.DecodeString(312975001)) && components.ContainsKey(StringDecoder.DecodeString(312975020)) && components.ContainsKey(StringDecoder.DecodeString(312975011)))
        {
            int red = ToInt(components[StringDecoder.DecodeString(312975001)]);
            int green = ToInt(components[StringDecoder.DecodeString(312975020)]);
            int blue = ToInt(components[StringDecoder.DecodeString(312975011)]);
            return SelneNo.Color.FromArgb(255, red, green, blue);
        }
        else
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312975450));
        }
    }

    /// <summary>
    /// The cast to int truncates toward zero, so 127.9 becomes 127; a child that is not a
    /// NumericAttribute throws InvalidCastException.
    /// </summary>
    private static int ToInt(KeyedStreamBlock item)
    {
        int value = (int)((NumericAttribute)item).GetValue();
        return value;
    }

    /// <summary>
    /// All four keys must be present or PsdImageException is thrown. The truncated integer
    /// components are converted by ColorConverter.CmykToRgbPercent, and the result is always fully
    /// opaque.
    /// </summary>
    private static SelneNo.Color ToCmykColor(System.Collections.Generic.Dictionary<string, KeyedStreamBlock> components)
    {
        if (components.ContainsKey(StringDecoder.DecodeString(312975399)) && components.ContainsKey(StringDecoder.DecodeString(312975418)) && components.ContainsKey(StringDecoder.DecodeString(312975409)) && components.ContainsKey(StringDecoder.DecodeString(312976324)))
        {
            int cyan = ToInt(components[StringDecoder.DecodeString(312975399)]);
            int magenta = ToInt(components[StringDecoder.DecodeString(312975418)]);
            int yellow = ToInt(components[StringDecoder.DecodeString(312975409)]);
            int black = ToInt(components[StringDecoder.DecodeString(312976324)]);
            ColorConverter.CmykToRgbPercent(cyan, magenta, yellow, black, out byte red, out byte green, out byte blue);
            SelneNo.Color color = SelneNo.Color.FromArgb(255, red, green, blue);
            return color;
        }
        else
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312976347));
        }
    }
}

[TagAttribute]
internal sealed class CloneableList : System.Collections.Generic.List<ObjectRecord4>, System.ICloneable
{
    /// <summary>
    /// Creates a new list and adds each item of this list in the same order. Clone is not called on
    /// the items, so changes to the returned list do not change this one, but items are shared as
    /// Add shares them.
    /// </summary>
    public object Clone()
    {
        CloneableList copy = new CloneableList();
        foreach (ObjectRecord4 item in this)
        {
            copy.Add(item);
        }
        return copy;
    }
}

[TagAttribute]
internal sealed class ProviderFactory : IHasTransformer
{
    /// <summary>
    /// Every call returns a new LorriVanntity; nothing is cached.
    /// </summary>
    public StyledElement GetTransformer()
    {
        return new LorriVanntity();
    }
}

[TagAttribute]
internal sealed class PolylineShape2 : BoundedShape
{
    /// <summary>
    /// Registers the new shape through the inherited call first, then adds ten entries in a fixed
    /// order, all under one key string, and sets the mode last.
    /// </summary>
    public PolylineShape2()
    {
        __n47c8598d90d156c950b771d7().__n22cee2765f3af1ea4e8b239e(StringDecoder.DecodeString(312960858), this);
        AddEntry(StringDecoder.DecodeString(312960858), celq);
        AddEntry(StringDecoder.DecodeString(312960858), celz);
        AddEntry(StringDecoder.DecodeString(312960858), cels);
        AddEntry(StringDecoder.DecodeString(312960858), celv);
        AddEntry(StringDecoder.DecodeString(312960858), celr);
        AddEntry(StringDecoder.DecodeString(312960858), celt);
        AddEntry(StringDecoder.DecodeString(312960858), celu);
        AddEntry(StringDecoder.DecodeString(312960858), celw);
        AddEntry(StringDecoder.DecodeString(312960858), celx);
        AddEntry(StringDecoder.DecodeString(312960858), cely);
        // The mode is set after every entry has been added.
        SetMode(DxfEntityType.POLYLINE);
    }
}

[TagAttribute]
internal sealed class TargetHolder
{
    private ArgbColor target;
    /// <summary>
    /// The target can only be set here, because SetTarget is private and the constructor is the
    /// only place it is called, so a holder keeps the same target for its whole life.
    /// </summary>
    public TargetHolder(ArgbColor value)
    {
        SetTarget(value);
    }
    public ArgbColor GetTarget()
    {
        return target;
    }
    private void SetTarget(ArgbColor value)
    {
        target = value;
    }
}
