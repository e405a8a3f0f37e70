/// <summary>
/// Turns color, gradient and pattern fill settings into the keyed descriptor structures of a layer
/// resource, and writes settings back into descriptors already read. The Append methods add
/// structures to the end of a caller's list. Each fill kind has a full set, and gradient and
/// pattern fills also have an options set that leaves out default values. BuildGradientDescriptor
/// makes the nested gradient descriptor for both gradient Append methods and for the in-place
/// gradient update. The Update methods walk an existing descriptor's children, match each by class
/// name and overwrite its values, leaving unmatched children alone. The key-to-case maps for the
/// gradient and pattern updates are built on first use and kept in shared static fields of
/// TagKeyIndexes.
/// </summary>
internal static class FillSettingsSerializer
{
    /// <summary>
    /// Appends exactly one structure: the result of encoding the fill color. Only the R, G and B
    /// channels are passed to the encoder.
    /// </summary>
    public static void AppendColorFillStructures(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.ColorFillSettings settings, System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> structures)
    {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> target = structures;
        // Items are gathered in a local list and added with one AddRange, so the caller's list
        // grows only at its end and keeps its earlier entries.
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
        items.Add(BlendModeDecoder.Encode(settings.Color.R, settings.Color.G, settings.Color.B));
        target.AddRange(items);
    }

    /// <summary>
    /// Appends the full gradient fill set in a fixed order: an optional color descriptor, then the
    /// nested gradient descriptor, angle, scale, gradient type, reverse, dither, align-with-layer
    /// and interpolation method. Every flag is written whatever its value, unlike
    /// AppendGradientFillOptions, which skips defaults.
    /// </summary>
    public static void AppendGradientFillStructures(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings settings, System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> structures)
    {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> colorItems;
        // Only a SolidGradient gets the leading color descriptor. Its color is Color.Empty, and it
        // uses the same key that UpdateColorFillDescriptor and the pattern update match when they
        // write RGB values.
        if (settings.Gradient is Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient)
        {
            System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> colorTarget = structures;
            colorItems = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
            colorItems.Add(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure.CreateColorDescriptor(Aspose.PSD.Color.Empty, StringTable.DecodeString(2109622944)));
            // This entry goes straight into the caller's list, so it comes before every item added
            // by the AddRange at the end of the method.
            colorTarget.AddRange(colorItems);
        }

        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> target = structures;
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
        // The nested gradient descriptor leads the local list. A gradient whose mode is neither
        // Solid nor Noise still yields a descriptor, but one built with a null item array.
        items.Add(BuildGradientDescriptor(settings));
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> angleTarget = items;
        // Angle and scale are set through Value after construction and no unit type is passed
        // here; AppendGradientFillOptions passes Angle and Percent explicitly instead.
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure angle = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610461)));
        angle.Value = settings.Angle;
        angleTarget.Add(angle);
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> scaleTarget = items;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure scale = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610473)));
        scale.Value = settings.Scale;
        scaleTarget.Add(scale);
        // Gradient type is written as an enumerated structure made of two class ids from the
        // string table plus the encoded GradientType.
        items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109501882)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109611539)), BlendModeDecoder.Encode(settings.GradientType)));
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> reverseTarget = items;
        // Reverse, dither and align-with-layer are always written here, including when false; the
        // options variant writes each one only when it differs from its default.
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure reverse = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610440)));
        reverse.Value = settings.Reverse;
        reverseTarget.Add(reverse);
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> ditherTarget = items;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure dither = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610487)));
        dither.Value = settings.Dither;
        ditherTarget.Add(dither);
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> alignTarget = items;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure alignWithLayer = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610466)));
        alignWithLayer.Value = settings.AlignWithLayer;
        alignTarget.Add(alignWithLayer);
        // Interpolation method comes last. Its first key is one of the two keys that
        // UpdateGradientFillDescriptor maps to the interpolation case.
        items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610260)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109611550)), BlendModeDecoder.Encode(settings.InterpolationMethod)));
        target.AddRange(items);
    }

    /// <summary>
    /// Appends the full pattern set in this order: align-with-layer, offset, scale as a percent,
    /// angle, and one string descriptor that carries the encoded pattern name and id.
    /// </summary>
    public static void AppendPatternFillStructures(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings settings, System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> structures)
    {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
        // This align key is the same one AppendPatternFillOptions writes as false for unlinked
        // patterns and UpdateGradientFillDescriptor maps to align-with-layer.
        items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610466)), settings.AlignWithLayer));
        // Horizontal and vertical offsets are widened to double and passed with a true flag. The
        // offset key is also entry 6 in the pattern update map, where a match makes the settings
        // apply their own offset descriptor.
        items.Add(UnitValueDescriptor.CreateDescriptor(StringTable.DecodeString(2109610311), (double)settings.HorizontalOffset, (double)settings.VerticalOffset, true));
        items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610473)), settings.Scale, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Percent));
        items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610461)), settings.Angle, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Angle));
        // Name and id both go through the encoder before they reach the string descriptor factory.
        items.Add(EffectDescriptorFactory.CreateStringDescriptor(BlendModeDecoder.Encode(settings.PatternName), BlendModeDecoder.Encode(settings.PatternId)));
        structures.AddRange(items);
    }

    /// <summary>
    /// Appends only the gradient options that differ from defaults, in this order: reverse when
    /// true, dither when true, then angle, gradient type and interpolation method always, the
    /// nested gradient descriptor, align-with-layer when false, and scale when not 100. For example
    /// Reverse=false, Dither=true, AlignWithLayer=true and Scale=150 yield six items: dither,
    /// angle, type, interpolation, gradient and scale.
    /// </summary>
    public static void AppendGradientFillOptions(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings settings, System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> structures)
    {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure reverse;
        // Reverse is written only when true, so a stored reverse entry always holds true.
        if (settings.Reverse)
        {
            System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> reverseTarget = items;
            reverse = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610440)));
            reverse.Value = settings.Reverse;
            reverseTarget.Add(reverse);
        }

        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure dither;
        // Dither follows the same rule as reverse: present only when true.
        if (settings.Dither)
        {
            System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> ditherTarget = items;
            dither = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610487)));
            dither.Value = settings.Dither;
            ditherTarget.Add(dither);
        }

        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> target = items;
        // These three items are written unconditionally and sit after any reverse or dither entry.
        // The array length of 3 must match the three assignments, or AddRange would insert null
        // entries.
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] mainItems = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[3];
        mainItems[0] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610461)), settings.Angle, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Angle);
        mainItems[1] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109501882)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109611539)), BlendModeDecoder.Encode(settings.GradientType));
        mainItems[2] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610260)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109611550)), BlendModeDecoder.Encode(settings.InterpolationMethod));
        target.AddRange(mainItems);
        // Here the gradient descriptor follows the three fixed items, whereas in the full set it
        // leads.
        items.Add(BuildGradientDescriptor(settings));
        // Align-with-layer is written only when false, so when present its stored value is always
        // false.
        if (!settings.AlignWithLayer)
        {
            System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> alignTarget = items;
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure alignWithLayer = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610466)));
            alignWithLayer.Value = settings.AlignWithLayer;
            alignTarget.Add(alignWithLayer);
        }

        // Scale is left out only at exactly 100; a value of 99 or 101 is written, widened to
        // double and marked as a percent.
        if (settings.Scale != 100)
        {
            items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610473)), (double)settings.Scale, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Percent));
        }

        // All optional and fixed items reach the caller's list together, at its end.
        structures.AddRange(items);
    }

    /// <summary>
    /// Appends the pattern options that differ from defaults: an align flag set to false when the
    /// pattern is not linked, scale when not 100, angle when not 0, and always the name and id
    /// string descriptor last. With Linked true, Scale 100 and Angle 0, only the string descriptor
    /// is appended.
    /// </summary>
    public static void AppendPatternFillOptions(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings settings, System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> structures)
    {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
        if (!settings.Linked)
        {
            // Linked is written under the align-with-layer key, and only as false; a linked
            // pattern writes no flag.
            items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610466)), false));
        }

        if (settings.Scale != 100)
        {
            items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610473)), settings.Scale, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Percent));
        }

        if (settings.Angle != 0)
        {
            // Angle is compared against 0 and, when written, carries the Angle unit type.
            items.Add(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610461)), settings.Angle, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitTypes.Angle));
        }

        // The name and id descriptor is unconditional, so even a pattern with all defaults adds
        // one structure.
        items.Add(EffectDescriptorFactory.CreateStringDescriptor(BlendModeDecoder.Encode(settings.PatternName), BlendModeDecoder.Encode(settings.PatternId)));
        structures.AddRange(items);
    }

    /// <summary>
    /// Builds the nested gradient descriptor from settings.Gradient and chooses the branch by
    /// GradientMode. Solid yields five children: name, mode, interpolation, color stops and
    /// transparency stops. Noise yields nine: name, mode, two flags, color model, seed, roughness,
    /// and the minimum and maximum lists. The as casts expect the gradient object's type to match
    /// its reported mode; otherwise the first member access on the null result throws.
    /// </summary>
    public static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure BuildGradientDescriptor(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings settings)
    {
        Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseGradient noise;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] noiseItems, solidItems;
        Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient solid;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] minimumValues, maximumValues;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] items = null;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure solidName;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure interpolation;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure noiseName;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure minimumList, maximumList;
        if (settings.Gradient.GradientMode == Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind.Solid)
        {
            solid = settings.Gradient as Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient;
            // The array index fixes the child order; nameTarget and nameIndex only alias
            // solidItems and slot 0.
            solidItems = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[5];
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] nameTarget = solidItems;
            int nameIndex = 0;
            solidName = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610355)));
            solidName.Value = solid.GradientName;
            nameTarget[nameIndex] = solidName;
            // The mode entry uses the same class id twice and takes its value name from
            // EnumConverter.ToKeyName of the gradient mode.
            solidItems[1] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610341)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610341)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(EnumConverter.ToKeyName(solid.GradientMode)));
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] interpolationTarget = solidItems;
            int interpolationIndex = 2;
            interpolation = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610128)));
            interpolation.Value = solid.Interpolation;
            interpolationTarget[interpolationIndex] = interpolation;
            // Both stop lists are always built fresh here, because null is passed as the existing
            // list.
            solidItems[3] = CreateColorPointList(solid.ColorPoints, null);
            solidItems[4] = CreateTransparencyPointList(solid.TransparencyPoints, null);
            items = solidItems;
        }
        else if (settings.Gradient.GradientMode == Aspose.PSD.FileFormats.Psd.Layers.Gradient.GradientKind.Noise)
        {
            noise = settings.Gradient as Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseGradient;
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID minimumKey = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610184));
            // Each limit color becomes a list of four integers that rotates the components:
            // components 1, 2 and 3 come first and component 0 comes last. For example, components
            // [a, b, c, d] are stored as b, c, d, a. Each value is narrowed through byte before
            // being widened back to int.
            minimumValues = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[4];
            minimumValues[0] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MinimumColor.Components[1].Value);
            minimumValues[1] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MinimumColor.Components[2].Value);
            minimumValues[2] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MinimumColor.Components[3].Value);
            minimumValues[3] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MinimumColor.Components[0].Value);
            minimumList = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure(minimumKey, (System.Collections.Generic.IEnumerable<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>)minimumValues);
            // The maximum list mirrors the minimum list, with its own key and the same component
            // rotation.
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID maximumKey = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610231));
            maximumValues = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[4];
            maximumValues[0] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MaximumColor.Components[1].Value);
            maximumValues[1] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MaximumColor.Components[2].Value);
            maximumValues[2] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MaximumColor.Components[3].Value);
            maximumValues[3] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(string.Empty), (int)(byte)noise.MaximumColor.Components[0].Value);
            maximumList = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure(maximumKey, (System.Collections.Generic.IEnumerable<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>)maximumValues);
            // The nine slots are filled in order from 0 to 8, and the two limit lists built above
            // take the last two.
            noiseItems = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[9];
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] nameTarget = noiseItems;
            int nameIndex = 0;
            noiseName = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610355)));
            noiseName.Value = noise.GradientName;
            nameTarget[nameIndex] = noiseName;
            noiseItems[1] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610341)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610341)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(EnumConverter.ToKeyName(noise.GradientMode)));
            // ShowTransparency and UseVectorColor are passed to the BooleanStructure constructor
            // directly rather than set through Value.
            noiseItems[2] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610161)), noise.ShowTransparency);
            noiseItems[3] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610172)), noise.UseVectorColor);
            noiseItems[4] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610155)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610155)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(EnumConverter.ToKeyName(noise.ColorModel)));
            // Seed and roughness are stored as plain integers without a unit.
            noiseItems[5] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610198)), noise.RndNumberSeed);
            noiseItems[6] = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610205)), noise.Roughness);
            noiseItems[7] = minimumList;
            noiseItems[8] = maximumList;
            items = noiseItems;
        }

        // Both branches share the outer descriptor's keys and name string; only the child array
        // differs, and it is null when neither branch ran.
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610454)), new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109611552)), StringTable.DecodeString(2109611567), items);
        return descriptor;
    }

    /// <summary>
    /// Writes the fill color's R, G and B into every child descriptor whose class name matches the
    /// color key, the key AppendGradientFillStructures uses for its solid-gradient color entry. The
    /// matched child must be a descriptor whose first three children are DoubleStructure values;
    /// another type throws InvalidCastException, and fewer children throw an index exception.
    /// Children with a null class name or another key are left unchanged, and each of several
    /// matches is updated.
    /// </summary>
    public static void UpdateColorFillDescriptor(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.ColorFillSettings settings, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure colorDescriptor;
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure structure in descriptor.Structures)
        {
            string className = structure.KeyName.ClassName;
            string key = className;
            if (className != null && key == StringTable.DecodeString(2109622944))
            {
                colorDescriptor = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure)structure;
                ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure)colorDescriptor.Structures[0]).Value = settings.Color.R;
                ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure)colorDescriptor.Structures[1]).Value = settings.Color.G;
                ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure)colorDescriptor.Structures[2]).Value = settings.Color.B;
            }
        }
    }

    /// <summary>
    /// Updates an existing gradient fill descriptor in place. It maps each child's class name to a
    /// case index and overwrites the matching value from settings. Children with a null name or an
    /// unmapped key are skipped, so unknown entries keep their values. Each case casts the child to
    /// the structure type it writes, so a mapped key that holds another type throws
    /// InvalidCastException.
    /// </summary>
    public static void UpdateGradientFillDescriptor(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings settings, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor)
    {
        UnitValueDescriptor offset;
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure structure in descriptor.Structures)
        {
            string key;
            if ((key = structure.KeyName.ClassName) != null)
            {
                // The key map is created once, on the first child that has a class name, and
                // stored in a shared static field that later calls reuse. Dictionary.Add throws
                // ArgumentException on a duplicate, so the ten decoded keys must be distinct.
                if (TagKeyIndexes.XmpKeys == null)
                {
                    System.Collections.Generic.Dictionary<string, int> keys = new System.Collections.Generic.Dictionary<string, int>(10);
                    keys.Add(StringTable.DecodeString(2109610454), 0);
                    keys.Add(StringTable.DecodeString(2109610461), 1);
                    keys.Add(StringTable.DecodeString(2109501882), 2);
                    keys.Add(StringTable.DecodeString(2109610260), 3);
                    // Indexes 3 and 4 both reach the interpolation case, so either key updates the
                    // interpolation method.
                    keys.Add(StringTable.DecodeString(2109610299), 4);
                    keys.Add(StringTable.DecodeString(2109610440), 5);
                    keys.Add(StringTable.DecodeString(2109610487), 6);
                    keys.Add(StringTable.DecodeString(2109610466), 7);
                    keys.Add(StringTable.DecodeString(2109610837), 8);
                    keys.Add(StringTable.DecodeString(2109610473), 9);
                    TagKeyIndexes.XmpKeys = keys;
                }

                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure angle;
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure gradientType, interpolationMethod;
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure reverse, dither, alignWithLayer;
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure scale;
                int index;
                if (TagKeyIndexes.XmpKeys.TryGetValue(key, out index))
                {
                    switch (index)
                    {
                        // The nested gradient descriptor keeps its own key and class, but its
                        // child array is replaced by a freshly built one, so stops and noise
                        // values are rebuilt rather than patched.
                        case 0:
                            ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure)structure).Structures = BuildGradientDescriptor(settings).Structures;
                            continue;
                        case 1:
                            angle = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure)structure;
                            angle.Value = settings.Angle;
                            continue;
                        // Enumerated entries change only their value name; the key and type ids
                        // stay as read.
                        case 2:
                            gradientType = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure)structure;
                            gradientType.EnumName = BlendModeDecoder.Encode(settings.GradientType);
                            continue;
                        case 3:
                        case 4:
                            interpolationMethod = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure)structure;
                            interpolationMethod.EnumName = BlendModeDecoder.Encode(settings.InterpolationMethod);
                            continue;
                        // Reverse, dither and align-with-layer overwrite the stored flag whatever
                        // its value, unlike the options writer, which omits defaults.
                        case 5:
                            reverse = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure)structure;
                            reverse.Value = settings.Reverse;
                            continue;
                        case 6:
                            dither = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure)structure;
                            dither.Value = settings.Dither;
                            continue;
                        case 7:
                            alignWithLayer = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure)structure;
                            alignWithLayer.Value = settings.AlignWithLayer;
                            continue;
                        // The offset child is read into a UnitValueDescriptor, both axes are set,
                        // and ApplyTo is then called on it.
                        case 8:
                            offset = UnitValueDescriptor.FromDescriptor((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure)structure);
                            offset.SetHorizontal(settings.HorizontalOffset);
                            offset.SetVertical(settings.VerticalOffset);
                            offset.ApplyTo();
                            continue;
                        case 9:
                            scale = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure)structure;
                            scale.Value = settings.Scale;
                            continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates an existing pattern fill descriptor in place by matching each child's class name
    /// against a second map of eight keys built on first use. Besides scale, angle and linked
    /// values, it sets the point type and writes RGB into a color child under the same key
    /// UpdateColorFillDescriptor uses. It also refreshes the pattern name and id inside a nested
    /// pattern descriptor. Children that are unmapped or have no name are left as they are.
    /// </summary>
    public static void UpdatePatternFillDescriptor(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings settings, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure colorDescriptor;
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure structure in descriptor.Structures)
        {
            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure angle;
            string className = structure.KeyName.ClassName;
            string key;
            if ((key = className) != null)
            {
                // Built once into a shared static field, like the gradient map, and with the same
                // need for distinct keys. Three of its keys also appear in the gradient map:
                // scale, angle and one offset key.
                if (TagKeyIndexes.PathKeys == null)
                {
                    System.Collections.Generic.Dictionary<string, int> keys = new System.Collections.Generic.Dictionary<string, int>(8);
                    keys.Add(StringTable.DecodeString(2109610278), 0);
                    keys.Add(StringTable.DecodeString(2109622944), 1);
                    keys.Add(StringTable.DecodeString(2109610285), 2);
                    keys.Add(StringTable.DecodeString(2109610473), 3);
                    keys.Add(StringTable.DecodeString(2109610461), 4);
                    keys.Add(StringTable.DecodeString(2109610328), 5);
                    keys.Add(StringTable.DecodeString(2109610311), 6);
                    keys.Add(StringTable.DecodeString(2109610837), 7);
                    TagKeyIndexes.PathKeys = keys;
                }

                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure pointType;
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure pattern;
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure scale;
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure linked;
                int index;
                if (TagKeyIndexes.PathKeys.TryGetValue(key, out index))
                {
                    switch (index)
                    {
                        // Point type is replaced with a new class id made directly from
                        // settings.PointType, not through an encoder.
                        case 0:
                            pointType = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.EnumeratedDescriptorStructure)structure;
                            pointType.EnumName = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(settings.PointType);
                            continue;
                        // This writes R, G and B the same way UpdateColorFillDescriptor does and
                        // needs the same three DoubleStructure children.
                        case 1:
                            colorDescriptor = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure)structure;
                            ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure)colorDescriptor.Structures[0]).Value = settings.Color.R;
                            ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure)colorDescriptor.Structures[1]).Value = settings.Color.G;
                            ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DoubleStructure)colorDescriptor.Structures[2]).Value = settings.Color.B;
                            continue;
                        // The nested pattern descriptor is passed down so that its name and id
                        // strings are rewritten.
                        case 2:
                            pattern = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure)structure;
                            UpdatePatternNames(settings, pattern);
                            continue;
                        case 3:
                            scale = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure)structure;
                            scale.Value = settings.Scale;
                            continue;
                        case 4:
                            angle = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure)structure;
                            angle.Value = settings.Angle;
                            continue;
                        // Linked uses its own key here, which differs from the align key the
                        // Append methods write for an unlinked pattern.
                        case 5:
                            linked = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure)structure;
                            linked.Value = settings.Linked;
                            continue;
                        // Either offset key makes the settings apply their own offset descriptor.
                        // The matched child is neither read nor passed, so a descriptor that holds
                        // both keys applies the offset twice.
                        case 6:
                        case 7:
                            settings.GetOffsetDescriptor().ApplyTo();
                            continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites the pattern name and id strings in a pattern descriptor. Each non-null value is
    /// normalized to end in exactly one null character. Trailing null characters are trimmed,
    /// because new char[1] holds only '\0', and then one is appended. For example, "Dots" and
    /// "Dots" followed by two nulls both become "Dots" with one trailing null, while a null setting
    /// stores null.
    /// </summary>
    public static void UpdatePatternNames(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.PatternFillSettings settings, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor)
    {
        string value;
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure structure in descriptor.Structures)
        {
            string key = structure.KeyName.ClassName;
            // Children without a class name cannot match either key and are skipped.
            if (key == null)
            {
                continue;
            }

            // The name key is the same one BuildGradientDescriptor uses for gradient names.
            if (key == StringTable.DecodeString(2109610355))
            {
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure patternName = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)structure;
                value = settings.PatternName;
                patternName.Value = value == null ? value : value.TrimEnd(new char[1]) + '\0';
            }
            else if (key == StringTable.DecodeString(2109610366))
            {
                Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure patternId = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)structure;
                value = settings.PatternId;
                patternId.Value = value == null ? value : value.TrimEnd(new char[1]) + '\0';
            }
        }
    }

    /// <summary>
    /// Builds the transparency stop list. It reuses existing when one is given, or creates a list
    /// under its own key, then replaces its Types with one percent descriptor per point, built from
    /// opacity, location and median location. Previous Types are discarded, an empty array gives an
    /// empty list, and a null array throws NullReferenceException in the foreach. Within this class
    /// it is called only with null.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure CreateTransparencyPointList(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientTransparencyPoint[] points, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure existing)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure list;
        if (existing == null)
        {
            list = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610122)));
        }
        else
        {
            list = existing;
        }

        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
        foreach (Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientTransparencyPoint point in points)
        {
            items.Add(EffectDescriptorFactory.CreatePercentDescriptor(point.Opacity, point.Location, point.MedianPointLocation));
        }

        // Assigning a new array replaces the list's contents wholesale rather than appending to
        // them.
        list.Types = items.ToArray();
        return list;
    }

    /// <summary>
    /// Builds the color stop list the same way as the transparency list. Each point becomes one
    /// color stop descriptor from its raw color, location and median location, always with the Rgb
    /// transform kind. Stops keep the order of the input array, and earlier Types of a reused list
    /// are replaced.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure CreateColorPointList(Aspose.PSD.FileFormats.Psd.Layers.IGradientColorPoint[] points, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure existing)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure list;
        if (existing == null)
        {
            list = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure(new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID(StringTable.DecodeString(2109610143)));
        }
        else
        {
            list = existing;
        }

        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure> items = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure>();
        foreach (Aspose.PSD.FileFormats.Psd.Layers.IGradientColorPoint point in points)
        {
            items.Add(EffectDescriptorFactory.CreateColorStopDescriptor(point.RawColor, point.Location, point.MedianPointLocation, ColorTransformKind.Rgb));
        }

        list.Types = items.ToArray();
        return list;
    }
}
