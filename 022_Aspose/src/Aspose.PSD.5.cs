/*
 * Builds or updates fill settings objects (color, gradient, pattern and gradient map) from
 * Photoshop layer resources and from descriptor trees whose children are keyed by four-character
 * class names. ApplyResources takes the first recognised resource in an array and hands it to a
 * method for that resource type. The vscg path wraps the resource items in a root descriptor and
 * routes by parsed fill type to structure readers that walk the children and switch on their key
 * names. Readers reuse the passed-in settings when it has the matching type and otherwise create
 * fresh ones, then overwrite only the fields the source supplies. Fields that a descriptor omits
 * keep their earlier values.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Core.RawColor;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

/// <summary>
/// Converts layer resources and descriptor structures into fill settings.
/// </summary>
internal static class FillSettingsMapper
{
    /// <summary>
    /// Stops at the first resource that is one of the four handled types, so any later fill
    /// resources in the array are ignored. For an empty array, or one with no handled type, ailn is
    /// returned unchanged, even if it is null.
    /// </summary>
    public static IFillSettings ApplyResources(LayerResource[] ailm, IFillSettings ailn)
    {
        foreach (LayerResource resource in ailm)
        {
            if (resource is VscgResource)
            {
                ailn = ApplyVscgResource((VscgResource)resource, ailn);
                break;
            }
            else if (resource is SoCoResource)
            {
                ailn = ApplySoCoResource((SoCoResource)resource, ailn);
                break;
            }
            else if (resource is GdFlResource)
            {
                ailn = ApplyGradientResource((GdFlResource)resource, ailn);
                break;
            }
            else if (resource is PtFlResource)
            {
                ailn = ApplyPatternResource((PtFlResource)resource, ailn);
                break;
            }
        }
        return ailn;
    }

    /// <summary>
    /// Returns null when vscgResource is null, whatever existedSettings holds. Otherwise the parsed
    /// KeyForData picks the reader.
    /// </summary>
    public static IFillSettings ApplyVscgResource(VscgResource vscgResource, IFillSettings existedSettings)
    {
        IFillSettings fillSettings = null;
        if (vscgResource != null)
        {
            // The readers below cast their input to DescriptorStructure and iterate its
            // Structures, so the flat item list is wrapped in a synthetic "Contents" descriptor to
            // give them that shape.
            DescriptorStructure root = new DescriptorStructure(new ClassID("null"),
                                                                new ClassID("null"),
                                                                "Contents",
                                                                vscgResource.Items);

            switch (FillTypeConverter.ParseFillType(vscgResource.KeyForData))
            {
                case FillType.Color:
                    fillSettings = ApplyColorStructure(root, existedSettings as ColorFillSettings);
                    break;
                case FillType.Gradient:
                    fillSettings = ApplyGradientDescriptor(root, existedSettings as GradientFillSettings);
                    break;
                case FillType.Pattern:
                    // The cast at the call below needs a PatternFillSettings, so existing settings
                    // of another fill type are dropped and a new pattern object is used.
                    fillSettings = existedSettings as PatternFillSettings;
                    if (fillSettings == null)
                    {
                        fillSettings = new PatternFillSettings();
                    }

                    fillSettings = ApplyPatternStructure(root, (PatternFillSettings)fillSettings);
                    break;
                // An unrecognised fill type yields a fresh default color fill, and the existing
                // settings are discarded.
                default:
                    fillSettings = new ColorFillSettings();
                    break;
            }
        }

        return fillSettings;
    }

    /// <summary>
    /// Only Color is written. Existing color settings are changed in place and returned, so the
    /// caller's object and the result are the same instance.
    /// </summary>
    public static ColorFillSettings ApplySoCoResource(SoCoResource socoResource, IFillSettings existedSettings)
    {
        ColorFillSettings fillSettings = existedSettings as ColorFillSettings ?? new ColorFillSettings();
        fillSettings.Color = socoResource.Color;

        return fillSettings;
    }
    
    /// <summary>
    /// Solid or noise is chosen by kind only when new settings are created. Reused settings keep
    /// their current Gradient object, which the kind branch below then casts with as to the class
    /// matching kind.
    /// </summary>
    public static GradientFillSettings ApplyGradientResource(GdFlResource gdFlResource, IFillSettings existedSettings)
    {
        GradientFillSettings fillSettings = existedSettings as GradientFillSettings;
        GradientKind kind = EnumConverter.ConvertValue(gdFlResource.GradientMode);

        if (fillSettings == null)
        {
            fillSettings = new GradientFillSettings();
            if (kind == GradientKind.Solid)
            {
                fillSettings.Gradient = new SolidGradient();
            }
            else
            {
                fillSettings.Gradient = new NoiseGradient();
            }
        }

        fillSettings.Dither = gdFlResource.Dither;
        fillSettings.Gradient.GradientName = gdFlResource.GradientName;
        fillSettings.GradientType = gdFlResource.GradientType;
        fillSettings.HorizontalOffset = gdFlResource.HorizontalOffset;
        fillSettings.VerticalOffset = gdFlResource.VerticalOffset;
        fillSettings.Reverse = gdFlResource.Reverse;
        // The resource's scale is rounded to an int with Math.Round's default to-even rule, so
        // 99.5 becomes 100 and 100.5 also becomes 100.
        fillSettings.Scale = (int)Math.Round(gdFlResource.Scale);
        fillSettings.AlignWithLayer = gdFlResource.AlignWithLayer;
        fillSettings.Angle = gdFlResource.Angle;
        fillSettings.InterpolationMethod = gdFlResource.InterpolationMethod;
        // The solid branch copies color and transparency stops and narrows GradientInterval to
        // short. The noise branch copies the random-generation parameters instead.
        if (kind == GradientKind.Solid)
        {
            SolidGradient solidGradient = fillSettings.Gradient as SolidGradient;
            solidGradient.ColorPoints = gdFlResource.ColorPoints;
            solidGradient.TransparencyPoints = gdFlResource.TransparencyPoints;
            solidGradient.Interpolation = (short)gdFlResource.GradientInterval;
        }
        else
        {
            NoiseGradient noiseGradient = fillSettings.Gradient as NoiseGradient;
            noiseGradient.ShowTransparency = gdFlResource.ShowTransparency;
            noiseGradient.ColorModel = EnumConverter.ToColorModel(gdFlResource.ColorModel);
            noiseGradient.MaximumColor = gdFlResource.MaximumColor;
            noiseGradient.MinimumColor = gdFlResource.MinimumColor;
            noiseGradient.RndNumberSeed = gdFlResource.RndNumberSeed;
            noiseGradient.UseVectorColor = gdFlResource.UseVectorColor;
            noiseGradient.Roughness = gdFlResource.Roughness;
        }

        return fillSettings;
    }
    
    /// <summary>
    /// Mirrors ApplyGradientResource for gradient maps, with three differences: the settings are
    /// taken without a type check, GradientMode is already a GradientKind, and only dither, name,
    /// reverse and interpolation method are shared. There are no offsets, angle, scale or gradient
    /// type.
    /// </summary>
    public static GradientMapSettings ApplyGradientMapResource(GrdmResource gdFlResource, GradientMapSettings existedSettings)
    {
        GradientMapSettings fillSettings = existedSettings;
        GradientKind kind = gdFlResource.GradientMode;

        if (fillSettings == null)
        {
            fillSettings = new GradientMapSettings();
            if (kind == GradientKind.Solid)
            {
                fillSettings.Gradient = new SolidGradient();
            }
            else
            {
                fillSettings.Gradient = new NoiseGradient();
            }
        }

        fillSettings.Dither = gdFlResource.Dither;
        fillSettings.Gradient.GradientName = gdFlResource.GradientName;
        fillSettings.Reverse = gdFlResource.Reverse;
        fillSettings.InterpolationMethod = gdFlResource.InterpolationMethod;
        if (kind == GradientKind.Solid)
        {
            SolidGradient solidGradient = fillSettings.Gradient as SolidGradient;
            solidGradient.ColorPoints = gdFlResource.ColorPoints;
            solidGradient.TransparencyPoints = gdFlResource.TransparencyPoints;
            solidGradient.Interpolation = gdFlResource.Interpolation;
        }
        else
        {
            NoiseGradient noiseGradient = fillSettings.Gradient as NoiseGradient;
            // Convert.ToBoolean turns the stored value into a bool. For a numeric value, any
            // nonzero number gives true. The same applies to UseVectorColor below.
            noiseGradient.ShowTransparency = Convert.ToBoolean(gdFlResource.ShowTransparency);
            noiseGradient.ColorModel = EnumConverter.ConvertValue(gdFlResource.ColorModel);
            noiseGradient.MaximumColor = gdFlResource.MaximumColor;
            noiseGradient.MinimumColor = gdFlResource.MinimumColor;
            noiseGradient.RndNumberSeed = gdFlResource.RndNumberSeed;
            noiseGradient.UseVectorColor = Convert.ToBoolean(gdFlResource.UseVectorColor);
            noiseGradient.Roughness = gdFlResource.Roughness;
            // ExpansionCount is copied only on this gradient-map path. ApplyGradientResource sets
            // no such field.
            noiseGradient.ExpansionCount = gdFlResource.ExpansionCount;
        }

        return fillSettings;
    }
    
    /// <summary>
    /// Offsets come from the X and Y of the resource's Offset point. Scale and angle are copied
    /// without rounding, unlike the gradient scale.
    /// </summary>
    public static PatternFillSettings ApplyPatternResource(PtFlResource ptFlResource, IFillSettings existedSettings)
    {
        PatternFillSettings fillSettings = existedSettings as PatternFillSettings;
        if (fillSettings == null)
        {
            fillSettings = new PatternFillSettings();
        }

        fillSettings.AlignWithLayer = ptFlResource.AlignWithLayer;
        fillSettings.HorizontalOffset = ptFlResource.Offset.X;
        fillSettings.VerticalOffset = ptFlResource.Offset.Y;
        fillSettings.Scale = ptFlResource.Scale;
        fillSettings.Angle = ptFlResource.Angle;
        // Trim('\0') removes NUL characters at both ends, so a name read as "Stripes\0" is stored
        // as "Stripes". The id gets the same treatment.
        fillSettings.PatternName = ptFlResource.PatternName.Trim('\0');
        fillSettings.PatternId = ptFlResource.PatternId.Trim('\0');
        // Called last, after name, id and geometry have been assigned on fillSettings.
        PatternFillSettings.UpdatePatternData(fillSettings);
        
        return fillSettings;
    }

    #region VSCG resource processing methods

    /// <summary>
    /// Only a "Clr " child is read (the key is space-padded to four characters). With several such
    /// children the last one wins. With none, Color keeps its previous value. contents must be a
    /// DescriptorStructure or the cast throws.
    /// </summary>
    public static ColorFillSettings ApplyColorStructure(OSTypeStructure contents, ColorFillSettings existedSettings)
    {
        if (existedSettings == null)
        {
            existedSettings = new ColorFillSettings();
        }

        DescriptorStructure rootDescriptor = (DescriptorStructure)contents;
        foreach (OSTypeStructure structure in rootDescriptor.Structures)
        {
            switch (structure.KeyName.ClassName)
            {
                case "Clr ":
                    DescriptorStructure colorDescriptor = (DescriptorStructure)structure;
                    existedSettings.Color = BlendModeDecoder.ReadColor(colorDescriptor);
                    break;
            }
        }

        return existedSettings;
    }

    /// <summary>
    /// Reads the gradient kind from root before anything else. New settings, or settings whose
    /// current gradient mode differs from that kind, get a fresh solid or noise Gradient, so
    /// properties of the other kind are not carried over.
    /// </summary>
    public static GradientFillSettings ApplyGradientDescriptor(DescriptorStructure root, GradientFillSettings existedSettings)
    {
        GradientFillSettings fillSettings = existedSettings;
        var kind = BlendModeDecoder.ReadGradientKind(root);

        if (fillSettings == null || fillSettings.Gradient.GradientMode != kind)
        {
            if (fillSettings == null)
            {
                fillSettings = new GradientFillSettings();
            }

            if (kind == GradientKind.Solid)
            {
                fillSettings.Gradient = new SolidGradient();
            }
            else 
            {
                fillSettings.Gradient = new NoiseGradient();
            }
            
            // Reset together with the gradient swap. If the descriptor has no "Angl" entry, a new
            // or re-kinded gradient therefore ends with angle 0 rather than the previous one.
            fillSettings.Angle = 0;
        }

        foreach (OSTypeStructure ostype in root.Structures)
        {
            switch (ostype.KeyName.ClassName)
            {
                // The nested "Grad" descriptor can itself replace the Gradient object through its
                // own "GrdT" entry, after the kind check above.
                case "Grad":
                    ApplyGradientProperties(fillSettings, (DescriptorStructure)ostype);
                    break;
                case "Angl":
                    var structValue = (UnitStructure)ostype;
                    fillSettings.Angle = structValue.Value;
                    break;
                case "Type":
                    var valueEnum = (EnumeratedDescriptorStructure)ostype;
                    fillSettings.GradientType = ImageFilters2.ParseGradientType(valueEnum);
                    break;
                case "Rvrs":
                    var boolValueRvrs = (BooleanStructure)ostype;
                    fillSettings.Reverse = boolValueRvrs.Value;
                    break;
                case "Dthr":
                    var boolValueDthr = (BooleanStructure)ostype;
                    fillSettings.Dither = boolValueDthr.Value;
                    break;
                case "Algn":
                    var boolValueAlgn = (BooleanStructure)ostype;
                    fillSettings.AlignWithLayer = boolValueAlgn.Value;
                    break;
                case "Ofst":
                    var descrValueOfst = (DescriptorStructure)ostype;
                    var point = UnitValueDescriptor.FromDescriptor(descrValueOfst);
                    fillSettings.HorizontalOffset = point.GetHorizontal();
                    fillSettings.VerticalOffset = point.GetVertical();
                    break;
                // Rounded to an int with the to-even rule, as in ApplyGradientResource. Pattern
                // scale (ApplyPatternProperty) keeps the raw value.
                case "Scl ":
                    var reverseValue = (UnitStructure)ostype;
                    fillSettings.Scale = (int)Math.Round(reverseValue.Value);
                    break;
                // At this level both "Intr" and "Mthd" are treated as enumerations naming the
                // interpolation method, so the later one in the descriptor wins.
                case "Intr":
                case "Mthd":
                    var valueMthd = (EnumeratedDescriptorStructure)ostype;
                    fillSettings.InterpolationMethod = ImageFilters2.ParseInterpolationMethod(valueMthd);
                    break;
            }
        }

        return fillSettings;
    }

    /// <summary>
    /// Each child is passed to ApplyPatternProperty in descriptor order. Keys it does not recognise
    /// are skipped, and a null existedSettings is replaced with new settings.
    /// </summary>
    public static PatternFillSettings ApplyPatternStructure(OSTypeStructure contents, PatternFillSettings existedSettings)
    {
        if (existedSettings == null)
        {
            existedSettings = new PatternFillSettings();
        }

        DescriptorStructure rootDescriptor = (DescriptorStructure)contents;
        foreach (OSTypeStructure structure in rootDescriptor.Structures)
        {
            ApplyPatternProperty(existedSettings, structure);
        }

        return existedSettings;
    }

    /// <summary>
    /// Handles a single child structure by its key. PointType stores the raw enum class name
    /// string, not a parsed value.
    /// </summary>
    public static void ApplyPatternProperty(PatternFillSettings patternFillSettings, OSTypeStructure ostypeStructure)
    {
        switch (ostypeStructure.KeyName.ClassName)
        {
            case "Aply":
                EnumeratedDescriptorStructure enumValue = (EnumeratedDescriptorStructure)ostypeStructure;
                patternFillSettings.PointType = enumValue.EnumName.ClassName;
                break;
            case "Clr ":
                DescriptorStructure descrValue = (DescriptorStructure)ostypeStructure;
                patternFillSettings.Color = BlendModeDecoder.ReadColor(descrValue);
                break;
            case "Ptrn":
                DescriptorStructure ptrnDescriptorValue = (DescriptorStructure)ostypeStructure;
                ApplyPatternDescriptor(patternFillSettings, ptrnDescriptorValue);
                break;
            case "Scl ":
                UnitStructure sclUnitValue = (UnitStructure)ostypeStructure;
                patternFillSettings.Scale = sclUnitValue.Value;
                break;
            case "Lnkd":
                BooleanStructure lnkdBoolValue = (BooleanStructure)ostypeStructure;
                patternFillSettings.Linked = lnkdBoolValue.Value;
                break;
            case "Algn":
                BooleanStructure phaseBoolValue = (BooleanStructure)ostypeStructure;
                patternFillSettings.AlignWithLayer = phaseBoolValue.Value;
                break;
            case "Angl":
                UnitStructure anglUnitValue = (UnitStructure)ostypeStructure;
                patternFillSettings.Angle = anglUnitValue.Value;
                break;
            // "Strt" and "Ofst" both set the offset through SetOffset, so when both are present
            // the later entry wins.
            case "Strt":
            case "Ofst":
                DescriptorStructure structDescriptorValue = (DescriptorStructure)ostypeStructure;
                patternFillSettings.SetOffset(UnitValueDescriptor.FromDescriptor(structDescriptorValue));
                break;
        }
    }
    
    /// <summary>
    /// Reads the pattern's name and id from a nested "Ptrn" descriptor. Unlike
    /// ApplyPatternResource, these strings are stored without trimming NUL characters.
    /// </summary>
    private static void ApplyPatternDescriptor(PatternFillSettings patternFillSettings, DescriptorStructure rootDescriptor)
    {
        foreach (OSTypeStructure structure in rootDescriptor.Structures)
        {
            switch (structure.KeyName.ClassName)
            {
                case "Nm  ":
                    var structValue = (StringStructure)structure;
                    patternFillSettings.PatternName = structValue.Value;
                    break;
                case "Idnt":
                    var structPatternId = (StringStructure)structure;
                    patternFillSettings.PatternId = structPatternId.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Each child goes through two stages. A general switch handles the name, a "GrdT" kind change
    /// that may replace the Gradient object, and an enumerated "Intr". The same child is then
    /// offered to the solid or noise handler that matches the current Gradient class. Entries read
    /// before a kind-changing "GrdT" are applied to the gradient object that gets replaced, so only
    /// entries after it reach the new one.
    /// </summary>
    private static void ApplyGradientProperties(GradientFillSettings gradientFillSettings, DescriptorStructure rootDescriptor)
    {
        for (var i = 0; i < rootDescriptor.Structures.Length; ++i)
        {
            OSTypeStructure structure = rootDescriptor.Structures[i];
            switch (structure.KeyName.ClassName)
            {
                case "Nm  ":
                    var structValue = (StringStructure)structure;
                    gradientFillSettings.Gradient.GradientName = structValue.Value;
                    break;
                case "GrdT":
                    var structType = (EnumeratedDescriptorStructure)structure;
                    var type = EnumConverter.ConvertValue(structType.EnumName.ClassName);
                    if (type != gradientFillSettings.Gradient.GradientMode)
                    {
                        if (type == GradientKind.Solid)
                        {
                            gradientFillSettings.Gradient = new SolidGradient();
                        }
                        else
                        {
                            gradientFillSettings.Gradient = new NoiseGradient();
                        }
                    }
                    break;
                // "Intr" is used here only when it is an enumeration. The same key is then also
                // passed to the solid handler below, which reads it as a number.
                case "Intr":
                    var valueMthd = structure as EnumeratedDescriptorStructure;
                    if (valueMthd != null)
                    {
                        gradientFillSettings.InterpolationMethod = ImageFilters2.ParseInterpolationMethod(valueMthd);
                    }
                    break;
            }

            // These checks run after the switch, so a gradient replaced by "GrdT" on this same
            // entry is the one offered the entry.
            if (gradientFillSettings.Gradient is SolidGradient)
            {
                ApplySolidGradientProperty(structure.KeyName.ClassName, structure, gradientFillSettings.Gradient as SolidGradient);
            }

            if (gradientFillSettings.Gradient is NoiseGradient)
            {
                ApplyNoiseGradientProperty(structure.KeyName.ClassName, structure, gradientFillSettings.Gradient as NoiseGradient);
            }
        }
    }

    /// <summary>
    /// A numeric "Intr" is truncated to short, so 4096.7 becomes 4096. "Clrs" and "Trns" each
    /// rebuild their whole stop array from the list, converting every element (cast to
    /// DescriptorStructure) through its reader and wrapping it in a gradient point.
    /// </summary>
    private static void ApplySolidGradientProperty(string keyName, OSTypeStructure structure, SolidGradient solidGradient)
    {
        switch (keyName)
        {
            case "Intr":
                DoubleStructure doubleStructure = (DoubleStructure)structure;
                solidGradient.Interpolation = (short)doubleStructure.Value;
                break;
            case "Clrs":
                ListStructure colorPointsList = (ListStructure)structure;
                var colorPoints = new List<GradientColorPoint>();
                foreach (var colorPointStruct in colorPointsList.Types)
                {
                    GradientColorPoint2 colorPt = GradientColorPoint2.FromDescriptor((DescriptorStructure)colorPointStruct);
                    colorPoints.Add(new GradientColorPoint(colorPt));
                }

                solidGradient.ColorPoints = colorPoints.ToArray();
                break;
            case "Trns":
                ListStructure transparencyPointsList = (ListStructure)structure;
                var transparencyPoints = new List<GradientTransparencyPoint>();
                foreach (var transparencyPoint in transparencyPointsList.Types)
                {
                    TransparencyPointReader transparPt = TransparencyPointReader.FromDescriptor((DescriptorStructure)transparencyPoint);
                    transparencyPoints.Add(new GradientTransparencyPoint(transparPt));
                }

                solidGradient.TransparencyPoints = transparencyPoints.ToArray();
                break;
        }
    }
    
    /// <summary>
    /// Flags, color model, seed and roughness are assigned directly. "Mnm " and "Mxm " instead
    /// write into the components of the existing MinimumColor and MaximumColor objects in place.
    /// </summary>
    private static void ApplyNoiseGradientProperty(string keyName, OSTypeStructure structure, NoiseGradient noiseGradient)
    {
        switch (keyName)
        {
            case "Shtr":
                noiseGradient.ShowTransparency = (structure as BooleanStructure).Value;
                break;
            case "VctC":
                noiseGradient.UseVectorColor = (structure as BooleanStructure).Value;
                break;
            case "ClrS":
                noiseGradient.ColorModel = EnumConverter.ToColorModel((structure as EnumeratedDescriptorStructure).EnumName.ClassName);
                break;
            case "RndS":
                noiseGradient.RndNumberSeed = (structure as IntegerStructure).Value;
                break;
            case "Rghn":
                noiseGradient.Roughness = (structure as IntegerStructure).Value;
                break;
            case "Mnm ":
                ApplyColorComponents(noiseGradient.MinimumColor, (structure as ListStructure).ToStructureList());
                break;
            case "Mxm ":
                ApplyColorComponents(noiseGradient.MaximumColor, (structure as ListStructure).ToStructureList());
                break;
        }
    }

    /// <summary>
    /// The list must hold at least four entries. Its first three go to components 1 to 3 and its
    /// fourth to component 0, so the list [10, 20, 30, 255] sets components[1]=10, [2]=20, [3]=30
    /// and [0]=255.
    /// </summary>
    private static void ApplyColorComponents(RawColor color, List<OSTypeStructure> value)
    {
        color.Components[1].Value = ToByte(value[0]);
        color.Components[2].Value = ToByte(value[1]);
        color.Components[3].Value = ToByte(value[2]);
        color.Components[0].Value = ToByte(value[3]);
    }

    /// <summary>
    /// Accepts an integer or a double structure. The byte cast drops any fraction, so 12.9 gives
    /// 12. For an integer in the default unchecked context only the low eight bits remain, so 300
    /// gives 44.
    /// </summary>
    private static byte ToByte(OSTypeStructure structure)
    {
        var integerStructure = structure as IntegerStructure;
        var doubleStructure = structure as DoubleStructure;

        if (integerStructure != null)
        {
            return (byte)integerStructure.Value;
        }

        return (byte)doubleStructure.Value;
    }
#endregion
}
