/*
 * Maps ColorFillNode, GradientBrush3 and PatternFill objects to and from trees of keyed descriptor
 * records, where each child's key is its handler text compared against StringTable entries. The
 * Add methods append freshly built records to a caller's list. The Apply and Read methods walk a
 * NamedGroupRecord's children and dispatch on each key to set model properties. The Write methods
 * walk existing children and overwrite their values in place without adding or removing any. Color
 * groups are shared by all three kinds of method: CreateRgbRecord and CreateColorRecord build
 * them, ParseColor reads them and WriteColorRecord updates them, while GetBlendModeName and
 * GetBlendModeKey translate blend modes to and from names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Label]
internal static class PsdDescriptorWriter
{
    #region get

    /// <summary>
    /// Only R, G and B are written, so the fill's alpha is not stored; ApplyColorChildren reads the
    /// group back through ParseColor.
    /// </summary>
    public static void AddColorInfo(ColorFillNode fill, List<WmfObjectBase> components)
    {
        List<WmfObjectBase> result = components;
        List<WmfObjectBase> list = new List<WmfObjectBase>();
        list.Add(CreateRgbRecord(fill.GetColor().R, fill.GetColor().G, fill.GetColor().B));

        result.AddRange(list);
    }

    /// <summary>
    /// Appends, in this order, the color group, a container built from the name, swatches and
    /// layers, a number record set to 45, a record naming the gradient shape, and three flag
    /// records set to true, true and false. The 45 and the flags are fixed values, not read from
    /// the brush; WriteDescriptorColors later overwrites them in place from GetWeight and GetFlag1
    /// to GetFlag3. ApplyDescriptorRecords reads the records back by key, so their order affects
    /// only the output.
    /// </summary>
    public static void AddDescriptorRecords(GradientBrush3 brush, List<WmfObjectBase> components)
    {
        List<WmfObjectBase> result = components;
        List<WmfObjectBase> list = new List<WmfObjectBase>();
        list.Add(CreateRgbRecord(brush.GetColor().R, brush.GetColor().G, brush.GetColor().B));
        list.Add(WebpDocument.CreateContainer(brush.GetName(), StringTable.GetString(1522727178), 4096d, brush.GetSwatches(), brush.GetLayers()));

        // ApplyDescriptorRecords reads this key back into SetWeight.
        NumberProperty angle = new NumberProperty(new PrefixedValue(StringTable.GetString(1522727423)));
        angle.SetValue(45d);
        list.Add(angle);

        list.Add(new DualChildRecord(
            new PrefixedValue(StringTable.GetString(1522727392)),
            new PrefixedValue(StringTable.GetString(1522727381)),
            GetGradientTypeName(brush.GetPalette())));

        // Each flag's key matches a reading setter: this one feeds SetFlag3, the next SetFlag2 and
        // the last SetFlag1.
        FillStyleRecord thirdFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727390)));
        thirdFlag.SetFlag(true);
        list.Add(thirdFlag);

        FillStyleRecord secondFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727363)));
        secondFlag.SetFlag(true);
        list.Add(secondFlag);

        FillStyleRecord firstFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727348)));
        firstFlag.SetFlag(false);
        list.Add(firstFlag);

        result.AddRange(list);
    }

    public static void AddGeometryRecords(PatternFill fill, List<WmfObjectBase> components)
    {
        // The records are built by PatternFill.BuildProperties. The minimum and maximum widths
        // travel as the X and Y of one PointF, each converted to float first.
        IEnumerable<WmfObjectBase> records = PatternFill.BuildProperties(
            fill.GetTitle(),
            fill.GetFillColor(),
            fill.GetLabel(),
            fill.GetCaption(),
            fill.GetScale(),
            fill.GetEnabled(),
            new PointF(Convert.ToSingle(fill.GetMinWidth()), Convert.ToSingle(fill.GetMaxWidth())));
        components.AddRange(records);
    }
    #endregion

    #region set
    public static void ApplyColorChildren(ColorFillNode fill, WmfObjectBase record)
    {
        // The cast throws InvalidCastException if record is not a NamedGroupRecord. Children with
        // other keys are skipped, and if several children carry the color key, the last one wins.
        foreach (WmfObjectBase child in ((NamedGroupRecord)record).GetChildren())
        {
            if (child.GetHandler().GetText() == StringTable.GetString(1522727203))
            {
                NamedGroupRecord colorRecord = (NamedGroupRecord)child;
                fill.SetColor(ParseColor(colorRecord));
            }
        }
    }

    public static void ApplyDescriptorRecords(GradientBrush3 brush, WmfObjectBase record)
    {
        // Dispatches on each child's key text and ignores keys it does not recognise. Each branch
        // casts to the record type written for that key and throws InvalidCastException if the
        // child has another type.
        foreach (WmfObjectBase child in ((NamedGroupRecord)record).GetChildren())
        {
            string key = child.GetHandler().GetText();
            if (key == StringTable.GetString(1522727203))
            {
                brush.SetColor(ParseColor((NamedGroupRecord)child));
            }
            else if (key == StringTable.GetString(1522727353))
            {
                // The container supplies the swatches, layers and name together, the reverse of
                // the WebpDocument.CreateContainer call in AddDescriptorRecords.
                WebpDocument document = WebpDocument.FromContainer((NamedGroupRecord)child);
                brush.SetSwatches(document.GetColors().ToArray());
                brush.SetLayers(document.GetAlphas().ToArray());
                brush.SetName(document.GetCaption());
            }
            else if (key == StringTable.GetString(1522727423))
            {
                brush.SetWeight(((NumberProperty)child).GetValue());
            }
            else if (key == StringTable.GetString(1522727348))
            {
                brush.SetFlag1(((FillStyleRecord)child).GetFlag());
            }
            else if (key == StringTable.GetString(1522727392))
            {
                brush.SetPalette(PsdEntryFactory.ParseGradientShape((DualChildRecord)child));
            }
            else if (key == StringTable.GetString(1522727390))
            {
                brush.SetFlag3(((FillStyleRecord)child).GetFlag());
            }
            else if (key == StringTable.GetString(1522727363))
            {
                brush.SetFlag2(((FillStyleRecord)child).GetFlag());
            }
            else if (key == StringTable.GetString(1522727330))
            {
                // FirstValue becomes the minimum size and SecondValue the maximum size.
                ValuePairSettings range = ValuePairSettings.FromSource((NamedGroupRecord)child);
                brush.SetMinSize(range.FirstValue);
                brush.SetMaxSize(range.SecondValue);
            }
            else if (key == StringTable.GetString(1522727319))
            {
                // The cast truncates toward zero, so a stored 2.9 sets index 2.
                brush.SetIndex((int)((NumberProperty)child).GetValue());
            }
        }
    }

    public static void ReadShapeRecords(PatternFill fill, WmfObjectBase record)
    {
        // Each child goes through ReadShapeRecord on its own, so child order matters only when two
        // children set the same property.
        foreach (WmfObjectBase child in ((NamedGroupRecord)record).GetChildren())
        {
            ReadShapeRecord(fill, child);
        }
    }

    public static void ReadShapeRecord(PatternFill fill, WmfObjectBase record)
    {
        string key = record.GetHandler().GetText();
        if (key == StringTable.GetString(1522727320))
        {
            // The title is the text of the dual record's right child; the left child is not read.
            fill.SetTitle(((DualChildRecord)record).GetRightChild().GetText());
        }
        else if (key == StringTable.GetString(1522727203))
        {
            fill.SetFillColor(ParseColor((NamedGroupRecord)record));
        }
        else if (key == StringTable.GetString(1522727309))
        {
            // The path group holds the label and caption records that CreateNamedEntry builds.
            ReadPathRecords(fill, (NamedGroupRecord)record);
        }
        else if (key == StringTable.GetString(1522727319))
        {
            fill.SetScale(((NumberProperty)record).GetValue());
        }
        else if (key == StringTable.GetString(1522727030))
        {
            fill.SetEnabled(((FillStyleRecord)record).GetFlag());
        }
        else if (key == StringTable.GetString(1522727348))
        {
            fill.SetVisible(((FillStyleRecord)record).GetFlag());
        }
        else if (key == StringTable.GetString(1522727330) || key == StringTable.GetString(1522727035))
        {
            fill.SetTransform(ValuePairSettings.FromSource((NamedGroupRecord)record));
        }
    }

    public static void ReadPathRecords(PatternFill fill, NamedGroupRecord group)
    {
        foreach (WmfObjectBase child in group.GetChildren())
        {
            string key = child.GetHandler().GetText();
            // The label and caption texts are stored as they are, without removing the suffix that
            // WritePathRecords appends.
            if (key == StringTable.GetString(1522727023))
            {
                fill.SetLabel(((StringRecordObject)child).GetText());
            }
            else if (key == StringTable.GetString(1522726992))
            {
                fill.SetCaption(((StringRecordObject)child).GetText());
            }
        }
    }

    public static void WriteDescriptorColors(GradientBrush3 brush, NamedGroupRecord group)
    {
        // Existing children are updated in place from the brush; keys the group lacks are not
        // added.
        foreach (WmfObjectBase child in group.GetChildren())
        {
            string key = child.GetHandler().GetText();
            if (key == StringTable.GetString(1522727203))
            {
                // The color group holds three double records, in red, green, blue order, as
                // CreateRgbRecord builds them, or a single gray one for grayscale.
                WriteColorRecord((NamedGroupRecord)child, brush.GetColor());
            }
            else if (key == StringTable.GetString(1522727353))
            {
                // This key and the range key further down are both handed to brush.ApplyEntity,
                // which receives the whole child group.
                brush.ApplyEntity((NamedGroupRecord)child);
            }
            else if (key == StringTable.GetString(1522727423))
            {
                ((NumberProperty)child).SetValue(brush.GetWeight());
            }
            else if (key == StringTable.GetString(1522727348))
            {
                ((FillStyleRecord)child).SetFlag(brush.GetFlag1());
            }
            else if (key == StringTable.GetString(1522727392))
            {
                ((DualChildRecord)child).SetRightChild(GetGradientTypeName(brush.GetPalette()));
            }
            else if (key == StringTable.GetString(1522727390))
            {
                ((FillStyleRecord)child).SetFlag(brush.GetFlag3());
            }
            else if (key == StringTable.GetString(1522727363))
            {
                ((FillStyleRecord)child).SetFlag(brush.GetFlag2());
            }
            else if (key == StringTable.GetString(1522727330))
            {
                brush.ApplyEntity((NamedGroupRecord)child);
            }
            else if (key == StringTable.GetString(1522727319))
            {
                ((NumberProperty)child).SetValue(brush.GetIndex());
            }
        }
    }

    /// <summary>
    /// Updates matching children in place, including the visible flag that ReadShapeRecord
    /// reads.
    /// </summary>
    public static void WriteShapeRecords(PatternFill fill, NamedGroupRecord group)
    {
        foreach (WmfObjectBase child in group.GetChildren())
        {
            string key = child.GetHandler().GetText();
            if (key == StringTable.GetString(1522727320))
            {
                ((DualChildRecord)child).SetRightChild(new PrefixedValue(fill.GetTitle()));
            }
            else if (key == StringTable.GetString(1522727203))
            {
                WriteColorRecord((NamedGroupRecord)child, fill.GetFillColor());
            }
            else if (key == StringTable.GetString(1522727309))
            {
                WritePathRecords(fill, (NamedGroupRecord)child);
            }
            else if (key == StringTable.GetString(1522727319))
            {
                ((NumberProperty)child).SetValue(fill.GetScale());
            }
            else if (key == StringTable.GetString(1522727030))
            {
                ((FillStyleRecord)child).SetFlag(fill.GetEnabled());
            }
            else if (key == StringTable.GetString(1522727348))
            {
                ((FillStyleRecord)child).SetFlag(fill.GetVisible());
            }
            else if (key == StringTable.GetString(1522727330) || key == StringTable.GetString(1522727035))
            {
                // The child is not passed here. ApplyToSource acts on the transform object that
                // ReadShapeRecord built from a record with FromSource.
                fill.GetTransform().ApplyToSource();
            }
        }
    }
    #endregion

    public static NamedGroupRecord CreateNamedEntry(string label, string caption)
    {
        // Builds the path group that ReadPathRecords and WritePathRecords expect: the label child
        // first, then the caption, under the keys they match.
        WmfObjectBase[] children = new WmfObjectBase[2];

        StringRecordObject labelRecord = new StringRecordObject(new PrefixedValue(StringTable.GetString(1522727023)));
        labelRecord.SetText(label);
        children[0] = labelRecord;

        StringRecordObject captionRecord = new StringRecordObject(new PrefixedValue(StringTable.GetString(1522726992)));
        captionRecord.SetText(caption);
        children[1] = captionRecord;

        // The group's key and its second value use the same table entry, and its third argument is
        // the entry that WritePathRecords appends to the label and caption.
        return new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522727309)),
            new PrefixedValue(StringTable.GetString(1522727309)),
            StringTable.GetString(1523033245),
            children);
    }

    public static PrefixedValue GetGradientTypeName(GradientShape shape)
    {
        // A shape with no case leaves the name empty, so an unknown shape yields an empty
        // PrefixedValue instead of an exception, unlike GetBlendModeName.
        string name = string.Empty;
        switch (shape)
        {
            case GradientShape.Linear:
                name = StringTable.GetString(1522726981);
                break;
            case GradientShape.Radial:
                name = StringTable.GetString(1522726990);
                break;
            case GradientShape.Angle:
                // Angle shares its table entry with the key of the number record in
                // AddDescriptorRecords.
                name = StringTable.GetString(1522727423);
                break;
            case GradientShape.Reflected:
                name = StringTable.GetString(1522726963);
                break;
            case GradientShape.Diamond:
                name = StringTable.GetString(1522726948);
                break;
            case GradientShape.ShapeBurst:
                name = StringTable.GetString(1522726953);
                break;
        }

        return new PrefixedValue(name);
    }

    public static Color ParseColor(NamedGroupRecord group)
    {
        Dictionary<string, WmfObjectBase> components;

        WmfObjectBase[] children = group.GetChildren();
        // A single child is read as a grayscale value with t = 1 - value / 100, so 0 gives t = 1,
        // 100 gives t = 0 and 25 gives t = 0.75. The curve result is rounded and used for all
        // three channels.
        if (children.Length == 1)
        {
            double value = ((EmfPlusDoubleRecord)children[0]).GetWeight();
            int grey = (int)Math.Round(CurveInterpolator.QuadraticBezier(0.0, 171.95925, 255.0, 1.0 - value / 100));
            return Color.FromArgb(grey, grey, grey);
        }

        // Dictionary.Add throws ArgumentException if two children share a key.
        components = new Dictionary<string, WmfObjectBase>(children.Length);
        foreach (WmfObjectBase component in children)
        {
            components.Add(component.GetHandler().GetText(), component);
        }

        // All three RGB keys must be present; any extra children are ignored.
        if (components.ContainsKey(StringTable.GetString(1522726936))
            && components.ContainsKey(StringTable.GetString(1522726925))
            && components.ContainsKey(StringTable.GetString(1522727158)))
        {
            return GetRgbColor(components);
        }

        // Four or more children without the full RGB set are read as CMYK, which throws its own
        // exception if any of its four keys is missing. Zero, two or three children without the
        // RGB set reach the throw below.
        if (children.Length >= 4)
        {
            return GetCmykColor(components);
        }

        throw new PsdImageException(StringTable.GetString(1522727163));
    }

    public static NamedGroupRecord CreateColorRecord(Color color, SelneNo.FileFormats.Psd.ColorModes mode)
    {
        // A grayscale group stores one value clamped to 0..100 instead of three channels;
        // ParseColor recognises it by its single child.
        if (mode == SelneNo.FileFormats.Psd.ColorModes.Grayscale)
        {
            // Weighted sum of the channels. The weights add up to 1.0, so white (255, 255, 255)
            // gives 255 and black gives 0.
            double lightness = 0.2126 * color.R + 0.7152 * color.G + 0.0722 * color.B;
            double grey = CurveInterpolator.SolveBezierT(0.0, 171.95925, 255.0, lightness);
            // Reverses the t = 1 - value / 100 step in ParseColor, so t = 0.75 becomes 25.
            grey = (1.0 - grey) * 100.0;
            // Pins the result to 0..100, so -3 becomes 0 and 104 becomes 100.
            grey = grey > 100 ? 100 : grey < 0 ? 0 : grey;
            EmfPlusDoubleRecord realValue = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522727052)));
            realValue.SetWeight(grey);
            return new NamedGroupRecord(
                new PrefixedValue(StringTable.GetString(1522727203)),
                new PrefixedValue(StringTable.GetString(1522727793)),
                StringTable.GetString(1523033245),
                new WmfObjectBase[] { realValue });
        }

        // Every other mode falls back to the three-channel RGB group.
        return CreateRgbRecord(color.R, color.G, color.B);
    }

    public static NamedGroupRecord CreateRgbRecord(byte red, byte green, byte blue)
    {
        // Channels are stored as doubles from 0 to 255 in red, green, blue order; WriteColorRecord
        // writes them by that position rather than by key.
        EmfPlusDoubleRecord redValue = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522726936)));
        redValue.SetWeight(red);
        EmfPlusDoubleRecord greenValue = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522726925)));
        greenValue.SetWeight(green);
        EmfPlusDoubleRecord blueValue = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522727158)));
        blueValue.SetWeight(blue);
        return new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522727203)),
            new PrefixedValue(StringTable.GetString(1522727802)),
            StringTable.GetString(1523033245),
            new WmfObjectBase[]
            {
                redValue,
                greenValue,
                blueValue
            });
    }

    public static BlendMode GetBlendModeKey(DualChildRecord record)
    {
        string name = record.GetRightChild().GetText();
        // Normal is also the result for any name that matches no branch, so unknown names never
        // throw here.
        BlendMode mode = BlendMode.Normal;

        // Covers every name written by GetBlendModeName, including PassThrough.
        if (name.Equals(StringTable.GetString(1522727791)))
            mode = BlendMode.Normal;
        else if (name.Equals(StringTable.GetString(1522727438)))
            mode = BlendMode.PassThrough;
        else if (name.Equals(StringTable.GetString(1522727760)))
            mode = BlendMode.Dissolve;
        else if (name.Equals(StringTable.GetString(1522727749)))
            mode = BlendMode.Darken;
        else if (name.Equals(StringTable.GetString(1522727758)))
            mode = BlendMode.Multiply;
        else if (name.Equals(StringTable.GetString(1522727731)))
            mode = BlendMode.ColorBurn;
        else if (name.Equals(StringTable.GetString(1522727716)))
            mode = BlendMode.LinearBurn;
        else if (name.Equals(StringTable.GetString(1522727703)))
            mode = BlendMode.DarkerColor;
        else if (name.Equals(StringTable.GetString(1522727681)))
            mode = BlendMode.Lighten;
        else if (name.Equals(StringTable.GetString(1522727690)))
            mode = BlendMode.Screen;
        else if (name.Equals(StringTable.GetString(1522727935)))
            mode = BlendMode.ColorDodge;
        else if (name.Equals(StringTable.GetString(1522727904)))
            mode = BlendMode.LinearDodge;
        else if (name.Equals(StringTable.GetString(1522727890)))
            mode = BlendMode.LighterColor;
        else if (name.Equals(StringTable.GetString(1522727887)))
            mode = BlendMode.Overlay;
        else if (name.Equals(StringTable.GetString(1522727856)))
            mode = BlendMode.SoftLight;
        else if (name.Equals(StringTable.GetString(1522727845)))
            mode = BlendMode.HardLight;
        else if (name.Equals(StringTable.GetString(1522727854)))
            mode = BlendMode.VividLight;
        else if (name.Equals(StringTable.GetString(1522727833)))
            mode = BlendMode.LinearLight;
        else if (name.Equals(StringTable.GetString(1522727819)))
            mode = BlendMode.PinLight;
        else if (name.Equals(StringTable.GetString(1522727544)))
            mode = BlendMode.HardMix;
        else if (name.Equals(StringTable.GetString(1522727534)))
            mode = BlendMode.Difference;
        else if (name.Equals(StringTable.GetString(1522727507)))
            mode = BlendMode.Exclusion;
        else if (name.Equals(StringTable.GetString(1522727492)))
            mode = BlendMode.Subtract;
        else if (name.Equals(StringTable.GetString(1522727485)))
            mode = BlendMode.Divide;
        else if (name.Equals(StringTable.GetString(1522727471)))
            mode = BlendMode.Hue;
        else if (name.Equals(StringTable.GetString(1522727440)))
            mode = BlendMode.Saturation;
        else if (name.Equals(StringTable.GetString(1522727203)))
            mode = BlendMode.Color;
        else if (name.Equals(StringTable.GetString(1522727429)))
            mode = BlendMode.Luminosity;

        return mode;
    }

    public static string GetBlendModeName(BlendMode mode)
    {
        // Modes without a case throw ArgumentOutOfRangeException, whereas GetBlendModeKey falls
        // back to Normal for names it does not know.
        switch (mode)
        {
            case BlendMode.Normal: return StringTable.GetString(1522727791);
            case BlendMode.Darken: return StringTable.GetString(1522727749);
            case BlendMode.Lighten: return StringTable.GetString(1522727681);
            case BlendMode.Hue: return StringTable.GetString(1522727471);
            case BlendMode.Saturation: return StringTable.GetString(1522727440);
            case BlendMode.Color: return StringTable.GetString(1522727203);
            case BlendMode.Luminosity: return StringTable.GetString(1522727429);
            case BlendMode.Multiply: return StringTable.GetString(1522727758);
            case BlendMode.Screen: return StringTable.GetString(1522727690);
            case BlendMode.Dissolve: return StringTable.GetString(1522727760);
            case BlendMode.Overlay: return StringTable.GetString(1522727887);
            case BlendMode.HardLight: return StringTable.GetString(1522727845);
            case BlendMode.SoftLight: return StringTable.GetString(1522727856);
            case BlendMode.Difference: return StringTable.GetString(1522727534);
            case BlendMode.Exclusion: return StringTable.GetString(1522727507);
            case BlendMode.ColorDodge: return StringTable.GetString(1522727935);
            case BlendMode.ColorBurn: return StringTable.GetString(1522727731);
            case BlendMode.LinearBurn: return StringTable.GetString(1522727716);
            case BlendMode.LinearDodge: return StringTable.GetString(1522727904);
            case BlendMode.VividLight: return StringTable.GetString(1522727854);
            case BlendMode.LinearLight: return StringTable.GetString(1522727833);
            case BlendMode.PinLight: return StringTable.GetString(1522727819);
            case BlendMode.HardMix: return StringTable.GetString(1522727544);
            case BlendMode.PassThrough: return StringTable.GetString(1522727438);
            case BlendMode.DarkerColor: return StringTable.GetString(1522727703);
            case BlendMode.LighterColor: return StringTable.GetString(1522727890);
            case BlendMode.Subtract: return StringTable.GetString(1522727492);
            case BlendMode.Divide: return StringTable.GetString(1522727485);
            default: throw new ArgumentOutOfRangeException(StringTable.GetString(1522727672));
        }
    }

    /// <summary>
    /// Each matching color group has three double children, or one for grayscale.
    /// </summary>
    internal static void WriteColorChildren(ColorFillNode fill, NamedGroupRecord group)
    {
        foreach (WmfObjectBase child in group.GetChildren())
        {
            // Only children under the color key change, each one through WriteColorRecord.
            if (child.GetHandler().GetText() == StringTable.GetString(1522727203))
            {
                WriteColorRecord((NamedGroupRecord)child, fill.GetColor());
            }
        }
    }

    internal static void WriteColorRecord(NamedGroupRecord colorRecord, Color color)
    {
        WmfObjectBase[] children = colorRecord.GetChildren();
        // A single child marks a grayscale group. A temporary grayscale record is built with
        // CreateColorRecord and only its value is copied, so the conversion formula is kept in one
        // place.
        if (children.Length == 1)
        {
            NamedGroupRecord gray = CreateColorRecord(color, SelneNo.FileFormats.Psd.ColorModes.Grayscale);
            ((EmfPlusDoubleRecord)children[0]).SetWeight(((EmfPlusDoubleRecord)gray.GetChildren()[0]).GetWeight());
            return;
        }

        ((EmfPlusDoubleRecord)children[0]).SetWeight(color.R);
        ((EmfPlusDoubleRecord)children[1]).SetWeight(color.G);
        ((EmfPlusDoubleRecord)children[2]).SetWeight(color.B);
    }

    private static void WritePathRecords(PatternFill fill, NamedGroupRecord group)
    {
        string s;
        foreach (WmfObjectBase child in group.GetChildren())
        {
            string key = child.GetHandler().GetText();
            if (key == StringTable.GetString(1522727023))
            {
                s = fill.GetLabel();
                // TrimEnd(new char[1]) strips trailing '\0' characters, because a one-element char
                // array holds the default '\0'; the table suffix is then appended. For example,
                // "abc\0\0" becomes "abc" followed by the suffix, and a null label stays null.
                s = (s != null) ? (s.TrimEnd(new char[1]) + StringTable.GetString(1523033245)) : s;
                ((StringRecordObject)child).SetText(s);
            }
            else if (key == StringTable.GetString(1522726992))
            {
                s = fill.GetCaption();
                // The caption follows the same trim-then-append rule as the label.
                s = (s != null) ? s.TrimEnd(new char[1]) + StringTable.GetString(1523033245) : s;
                ((StringRecordObject)child).SetText(s);
            }
        }
    }

    private static Color GetRgbColor(Dictionary<string, WmfObjectBase> components)
    {
        if (components.ContainsKey(StringTable.GetString(1522726936))
            && components.ContainsKey(StringTable.GetString(1522726925))
            && components.ContainsKey(StringTable.GetString(1522727158)))
        {
            int red = GetColorPart(components[StringTable.GetString(1522726936)]);
            int green = GetColorPart(components[StringTable.GetString(1522726925)]);
            int blue = GetColorPart(components[StringTable.GetString(1522727158)]);
            // Alpha is fixed at 255, and each channel is truncated by GetColorPart.
            return Color.FromArgb(255, red, green, blue);
        }

        throw new PsdImageException(StringTable.GetString(1522727647));
    }

    private static int GetColorPart(WmfObjectBase component)
    {
        // The cast truncates toward zero, so 127.9 becomes 127 and -0.5 becomes 0.
        return (int)((EmfPlusDoubleRecord)component).GetWeight();
    }

    private static Color GetCmykColor(Dictionary<string, WmfObjectBase> components)
    {
        if (components.ContainsKey(StringTable.GetString(1522727562))
            && components.ContainsKey(StringTable.GetString(1522726271))
            && components.ContainsKey(StringTable.GetString(1522726240))
            && components.ContainsKey(StringTable.GetString(1522726229)))
        {
            // All four keys are required. Each value is truncated to int and then turned back into
            // a double, so 12.6 reaches CmykToRgb as 12.0.
            int cyan = GetColorPart(components[StringTable.GetString(1522727562)]);
            int magenta = GetColorPart(components[StringTable.GetString(1522726271)]);
            int yellow = GetColorPart(components[StringTable.GetString(1522726240)]);
            int black = GetColorPart(components[StringTable.GetString(1522726229)]);
            byte r, g, b;
            ColorConverter.CmykToRgb((double)cyan, (double)magenta, (double)yellow, (double)black, out r, out g, out b);
            // Alpha is fixed at 255, as in GetRgbColor.
            return Color.FromArgb(255, (int)r, (int)g, (int)b);
        }

        throw new PsdImageException(StringTable.GetString(1522726238));
    }
}
