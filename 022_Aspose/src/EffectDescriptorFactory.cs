/*
 * Converts between raw PSD descriptor entries and layer-effect objects, in both directions. On the
 * read side, ReadStructures walks the top-level entries, copies two recognized scalars into a
 * LayerEffectsSettings and sends the rest through AddStructure, AddEffectStructure and AddEffect.
 * Those keep the raw structures and wrap recognized effect descriptors into ILayerPainter objects
 * through WrapStructure. On the write side, CreateEffectDescriptor dispatches to per-effect
 * builders, each starting from CreateBaseStructures and appending fixed default entries.
 * CreateEffect, CreateEffectWrapper and CreateEffectFromWrapper then chain those defaults into
 * painters and public effect objects. Satin, InnerGlow and BevelEmboss get default descriptors,
 * but WrapStructure and CreateEffectFromWrapper return null for them.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Core.RawColor;

internal static partial class EffectDescriptorFactory
{
    /// <summary>
    /// Entries are handled in array order, so the order of settings.GetStructures() follows the
    /// input order for the entries that are kept. Two class names are matched by exact string
    /// comparison and their entries are cast directly, so an entry carrying either name must be a
    /// UnitStructure or a BooleanStructure respectively, or the cast throws InvalidCastException.
    /// </summary>
    internal static LayerEffectsSettings ReadStructures(OSTypeStructure[] structures)
    {
        // Every call builds a fresh settings object, so results of separate calls share no
        // structure or effect lists.
        LayerEffectsSettings settings = new LayerEffectsSettings();
        // A null array throws at the foreach. An empty array yields settings with no structures,
        // no effects and whatever opacity and enabled defaults LayerEffectsSettings has.
        foreach (OSTypeStructure struc in structures)
        {
            // The first recognized name has its unit value passed to SetOpacity. The entry is
            // still appended to the structure list, so it is not lost from the kept structures.
            if (struc.KeyName.ClassName == StringTable.DecodeString(2109610473))
            {
                settings.SetOpacity(((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.UnitStructure)struc).Value);
                settings.GetStructures().Add(struc);
            }
            else if (struc.KeyName.ClassName == StringTable.DecodeString(2109663729))
            {
                settings.SetEnabled(((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.BooleanStructure)struc).Value);
                settings.GetStructures().Add(struc);
            }
            else
            {
                // Everything else goes through AddStructure, including single effect descriptors
                // and lists of effect records. AddStructure decides what is recorded and what
                // becomes an effect.
                AddStructure(settings, struc);
            }
        }

        return settings;
    }

    /// <summary>
    /// A ListStructure is split into its records, and each record is handled on its own. The list
    /// entry itself is never appended to the structure list; only the records that get an effect
    /// type are. Any other structure is passed on with a null type, so WrapStructure later resolves
    /// its type from the structure's own class name.
    /// </summary>
    private static void AddStructure(LayerEffectsSettings settings, OSTypeStructure structure)
    {
        if (structure is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure)
        {
            // Records are enumerated through anhz() on the list. Their order is kept in both the
            // structure list and the effect list.
            foreach (OSTypeStructure record in ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.ListStructure)structure).anhz())
            {
                // The type comes from the list's class name, not the record's, and it is
                // recomputed for every record. For example, a name that ParseEffectName turns into
                // StrokeMulti gives Stroke for every record. A name that parses to null, or to a
                // kind outside the five multi kinds, gives null, and each such record is then
                // dropped entirely, not even stored as a raw structure.
                LayerEffectsTypes? layerEffectsTypes = ToLayerEffectsType(EffectNameConverter.ParseEffectName(structure.KeyName.ClassName));
                if (layerEffectsTypes.HasValue)
                {
                    AddEffectStructure(settings, record, layerEffectsTypes);
                }
            }
        }
        else
        {
            // Non-list entries are always recorded, even when no effect can be built from them.
            AddEffectStructure(settings, structure, null);
        }
    }

    /// <summary>
    /// The structure is appended before the agvy check, so it is kept whether or not an effect
    /// results. Only when agvy returns true is AddEffect tried, and AddEffect may still add nothing
    /// if WrapStructure returns null.
    /// </summary>
    private static void AddEffectStructure(LayerEffectsSettings settings, OSTypeStructure structure, LayerEffectsTypes? effectType)
    {
        settings.GetStructures().Add(structure);
        bool isEffect = agvy(structure);
        if (isEffect)
        {
            AddEffect(settings, structure, effectType);
        }
    }

    /// <summary>
    /// Returns a default descriptor when EffectKeyResolver.tsu recognizes the name, and null
    /// otherwise, with no exception for unknown names. FillType.Color only affects the result when
    /// the name resolves to Stroke, because only the stroke builder reads the fill type.
    /// </summary>
    public static DescriptorStructure CreateDescriptorByName(string name)
    {
        LayerEffectsTypes? layerEffectsTypes = EffectKeyResolver.tsu(name);
        if (layerEffectsTypes.HasValue)
        {
            return CreateEffectDescriptor(layerEffectsTypes.Value, FillType.Color);
        }

        return null;
    }

    /// <summary>
    /// Сreates default descriptors for more accurately effects serialization.
    /// </summary>
    /// <param name="effectType">Effect type.</param>
    /// <param name="fillType">Fill type, used only for the stroke effect.</param>
    /// <returns>Descriptor template.</returns>
    public static DescriptorStructure CreateEffectDescriptor(LayerEffectsTypes effectType, FillType fillType)
    {
        // The shadow and glow builders are shared by the outer and inner variants and receive the
        // effect type to add the variant-specific trailing entry.
        switch (effectType)
        {
            case LayerEffectsTypes.DropShadow:
                return CreateShadowDescriptor(effectType);
            case LayerEffectsTypes.OuterGlow:
                return CreateGlowDescriptor(effectType);
            case LayerEffectsTypes.PatternOverlay:
                return CreatePatternOverlayDescriptor();
            case LayerEffectsTypes.GradientOverlay:
                return CreateGradientOverlayDescriptor();
            case LayerEffectsTypes.ColorOverlay:
                return CreateColorOverlayDescriptor();
            case LayerEffectsTypes.Satin:
                return CreateSatinDescriptor();
            case LayerEffectsTypes.InnerGlow:
                return CreateGlowDescriptor(effectType);
            case LayerEffectsTypes.InnerShadow:
                return CreateShadowDescriptor(effectType);
            case LayerEffectsTypes.Stroke:
                return CreateStrokeDescriptor(fillType);
            case LayerEffectsTypes.BevelEmboss:
                return CreateBevelEmbossDescriptor();
        }
        // Any value not listed above, such as an integer cast to the enum, reaches this throw. The
        // message is a decoded prefix followed by the enum's name or number.
        throw new PsdImageArgumentException(StringTable.DecodeString(2109611633) + effectType.ToString());
    }

    /// <summary>
    /// Сreates the <see cref="OSTypeStructure"/> block with the specified structures in this list.
    /// </summary>
    public static OSTypeStructure CreateMultiEffectStructure(EffectKind kind, List<ILayerPainter> painters)
    {
        // The list is keyed by the effect name for the kind and is only returned when there are
        // two or more painters.
        ListStructure listStructure = new ListStructure(new ClassID(EffectNameConverter.ToEffectName(kind)));
        // There are three outcomes. A null or empty list gives the default descriptor for the
        // kind. One painter gives its jnf() result directly, with no list around it. Two or more
        // painters give the list, holding each painter's jnf() result in painter order.
        if (painters != null && painters.Count > 0)
        {
            if (painters.Count == 1)
            {
                return painters[0].jnf();
            }
            foreach (ILayerPainter item in painters)
            {
                item.jnf();
                // Each result is cast to OSTypeStructure before being added to the list.
                listStructure.anhz().Add((OSTypeStructure)item.jnf());
            }
        }
        else
        {
            // For kinds outside the five multi kinds this throws, even though no painters were
            // supplied.
            DescriptorStructure defaultDescriptor = CreateDefaultMultiDescriptor(kind);
            return defaultDescriptor;
        }

        return listStructure;
    }

    /// <summary>
    /// Uses the same five-way mapping as ToLayerEffectsType, but throws instead of returning null.
    /// A kind added to one switch must be added to the other to keep reading and writing
    /// consistent.
    /// </summary>
    private static DescriptorStructure CreateDefaultMultiDescriptor(EffectKind kind)
    {
        LayerEffectsTypes effectType;
        switch (kind)
        {
            case EffectKind.DropShadowMulti:
                effectType = LayerEffectsTypes.DropShadow;
                break;
            case EffectKind.InnerShadowMulti:
                effectType = LayerEffectsTypes.InnerShadow;
                break;
            case EffectKind.StrokeMulti:
                effectType = LayerEffectsTypes.Stroke;
                break;
            case EffectKind.GradientFillMulti:
                effectType = LayerEffectsTypes.GradientOverlay;
                break;
            case EffectKind.SolidFillMulti:
                effectType = LayerEffectsTypes.ColorOverlay;
                break;
            default:
                throw new PsdImageArgumentException(StringTable.DecodeString(2109611633) + kind.ToString());
        }

        // The Color fill only matters for StrokeMulti, where the stroke default gets a single
        // color entry as its fill.
        return CreateEffectDescriptor(effectType, FillType.Color);
    }

    /// <summary>
    /// Сreates a default effect to add.
    /// </summary>
    /// <param name="effectType">Effect type.</param>
    /// <returns>LayerEffect for add.</returns>
    /// <exception cref="PsdImageArgumentException">Not supported effect type.</exception>
    public static ILayerEffect CreateEffect(LayerEffectsTypes effectType)
    {
        // Builds a default descriptor, wraps it as a painter, then turns the painter into a public
        // effect. CreateEffectWrapper returns null for Satin, InnerGlow and BevelEmboss, and that
        // null is passed on to CreateEffectFromWrapper.
        ILayerPainter painter = CreateEffectWrapper(effectType);
        return CreateEffectFromWrapper(painter);
    }

    /// <summary>
    /// Converts the list of effect records into layer effects.
    /// </summary>
    /// <param name="painters">The effect records.</param>
    /// <returns>List LayerEffect.</returns>
    public static List<ILayerEffect> CreateEffects(List<ILayerPainter> painters)
    {
        // The output has the same length and order as the input. Painters whose type maps to
        // Satin, InnerGlow or BevelEmboss produce null entries rather than being skipped. A null
        // painters list throws when Count is read.
        List<ILayerEffect> effects = new List<ILayerEffect>();
        for (int i = 0; i < painters.Count; i++)
        {
            effects.Add(CreateEffectFromWrapper(painters[i]));
        }

        return effects;
    }

    /// <summary>
    /// Сreates a default effect record to add.
    /// </summary>
    /// <param name="effectType">Effect type.</param>
    /// <returns>The effect record.</returns>
    internal static ILayerPainter CreateEffectWrapper(LayerEffectsTypes effectType)
    {
        // Only the stroke builder reads the fill type, so Color has no effect for other types.
        OSTypeStructure structure = CreateEffectDescriptor(effectType, FillType.Color);

        // The type is left null so WrapStructure reads it back from the descriptor's class name.
        // Every builder sets that name with EffectKeyResolver.tsu(effectType).
        return WrapStructure(structure, null);
    }

    /// <summary>
    /// Returns null in three cases: the structure is null, no type is given and the class name does
    /// not resolve, or the type is Satin, InnerGlow or BevelEmboss. The structure is converted with
    /// as, so a non-descriptor reaches the painter constructors as null instead of throwing here.
    /// </summary>
    internal static ILayerPainter WrapStructure(OSTypeStructure structure, LayerEffectsTypes? effectType)
    {
        if (structure == null)
        {
            return null;
        }

        if (!effectType.HasValue)
        {
            // Resolution uses only the key's class name. A caller-supplied type, as AddStructure
            // passes for list records, takes priority over the name.
            effectType = EffectKeyResolver.tsu(structure.KeyName.ClassName);
            if (!effectType.HasValue)
            {
                return null;
            }
        }

        DescriptorStructure descriptorStructure = structure as DescriptorStructure;
        // GetValueOrDefault cannot fall back to the default here, because both paths above
        // guarantee a value.
        switch (effectType.GetValueOrDefault())
        {
            case LayerEffectsTypes.Satin:
            case LayerEffectsTypes.InnerGlow:
            case LayerEffectsTypes.BevelEmboss:
                // No painter is created for these three types, so AddEffect keeps only their raw
                // structure.
                return null;
            case LayerEffectsTypes.DropShadow:
                return new DropShadowEffect(descriptorStructure);
            case LayerEffectsTypes.OuterGlow:
                // OuterGlow is wrapped in FillLayer2, not in a class named after the glow.
                // CreateEffectFromWrapper relies on that painter reporting OuterGlow through
                // jnf().
                return new FillLayer2(descriptorStructure);
            case LayerEffectsTypes.PatternOverlay:
                return new PatternOverlayEffect2(descriptorStructure);
            case LayerEffectsTypes.GradientOverlay:
                return new GradientOverlayDescriptor(descriptorStructure);
            case LayerEffectsTypes.ColorOverlay:
                return new ColorOverlayEffect(descriptorStructure);
            case LayerEffectsTypes.InnerShadow:
                return new InnerShadowEffect(descriptorStructure);
            case LayerEffectsTypes.Stroke:
                return new StrokeEffect(descriptorStructure);
        }

        // Reached only for enum values outside the listed cases.
        throw new PsdImageArgumentException(StringTable.DecodeString(2109611633) + effectType.ToString());
    }

    internal static ILayerEffect CreateEffectFromWrapper(ILayerPainter painter)
    {
        // Dispatches on the LayerEffectsTypes value returned by painter.jnf(), so each painter
        // class must report the type it was created for. A null painter throws at this call.
        switch (painter.jnf())
        {
            case LayerEffectsTypes.DropShadow:
                return new Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.DropShadowEffect(painter);
            case LayerEffectsTypes.OuterGlow:
                return new Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.OuterGlowEffect(painter);
            case LayerEffectsTypes.PatternOverlay:
                return new Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.PatternOverlayEffect(painter);
            case LayerEffectsTypes.GradientOverlay:
                return new Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.GradientOverlayEffect(painter);
            case LayerEffectsTypes.ColorOverlay:
                return new Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.ColorOverlayEffect(painter);
            case LayerEffectsTypes.InnerShadow:
                return new Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.InnerShadowEffect(painter);
            case LayerEffectsTypes.Stroke:
                return new Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.StrokeEffect(painter);
            case LayerEffectsTypes.Satin:
            case LayerEffectsTypes.InnerGlow:
            case LayerEffectsTypes.BevelEmboss:
                // Returns null for the same three types WrapStructure refuses, so the two switches
                // agree on which effects have public wrappers.
                return null;
            default:
                // The default branch calls jnf() a second time only to build the message.
                throw new PsdImageArgumentException(StringTable.DecodeString(2109611633) + painter.jnf().ToString());
        }
    }

    /// <summary>
    /// Produces 14 entries for InnerShadow and 15 for DropShadow. These are the three base
    /// booleans, then eleven defaults: Normal blend mode, an empty color, a 100 percent unit, a
    /// true boolean, a 90 angle, pixel units of 3, 0 and 7, a 0 percent unit, a false boolean, and
    /// the structure from ImageFilters2.yck. Appending with AddRange keeps this exact order after
    /// the base entries.
    /// </summary>
    internal static DescriptorStructure CreateShadowDescriptor(LayerEffectsTypes effectType)
    {
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[11]
        {
                CreateBlendModeDescriptor(StringTable.DecodeString(2109610988), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal),
                OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109622944)),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109609465)))
                {
                    Value = true
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609382)))
                {
                    UnitType = UnitTypes.Angle,
                    Value = 90.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609389)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 3.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609432)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 0.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609415)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 7.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609458)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 0.0
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109618032)))
                {
                    Value = false
                },
                ImageFilters2.yck(StringTable.DecodeString(2109609240))
        });
        // Only the DropShadow variant gets this extra trailing boolean, set to true.
        if (effectType == LayerEffectsTypes.DropShadow)
        {
            list.Add(new BooleanStructure(new ClassID(StringTable.DecodeString(2109609444)))
            {
                Value = true
            });
        }

        // Both class identifiers use the same name derived from the effect type. That name is the
        // one WrapStructure later resolves when no type is supplied.
        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(effectType)), new ClassID(EffectKeyResolver.tsu(effectType)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// Produces 14 entries for OuterGlow and 15 for InnerGlow. These are the base booleans, then
    /// Normal blend mode, an empty color, 100 percent, an enumerated entry, pixel units 0 and 10,
    /// percent units 0 and 0, a false boolean, the ImageFilters2.yck structure, and a 50 percent
    /// unit.
    /// </summary>
    internal static DescriptorStructure CreateGlowDescriptor(LayerEffectsTypes effectType)
    {
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[11]
        {
                CreateBlendModeDescriptor(StringTable.DecodeString(2109610988), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal),
                OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109622944)),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                },
                new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109664111)), new ClassID(StringTable.DecodeString(2109663519)), new ClassID(StringTable.DecodeString(2109663873))),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609432)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 0.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609415)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 10.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609458)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 0.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109664096)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 0.0
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109618032)))
                {
                    Value = false
                },
                ImageFilters2.yck(StringTable.DecodeString(2109609240)),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109664117)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 50.0
                }
        });
        // InnerGlow appends one more enumerated entry after the shared ones, so its extra entry
        // comes last.
        if (effectType == LayerEffectsTypes.InnerGlow)
        {
            list.Add(new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109663498)), new ClassID(StringTable.DecodeString(2109663537)), new ClassID(StringTable.DecodeString(2109663548))));
        }

        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(effectType)), new ClassID(EffectKeyResolver.tsu(effectType)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// Six entries: the base booleans, Normal blend mode, an empty color and a 100 percent unit, in
    /// that order.
    /// </summary>
    internal static DescriptorStructure CreateColorOverlayDescriptor()
    {
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[3]
        {
                CreateBlendModeDescriptor(StringTable.DecodeString(2109610988), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal),
                OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109622944)),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                }
        });
        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.ColorOverlay)), new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.ColorOverlay)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// Fifteen entries. The base booleans and Normal blend mode come first, then the 100 percent
    /// unit before the empty color, the reverse of the color overlay's order. The nine gradient
    /// entries follow.
    /// </summary>
    internal static DescriptorStructure CreateGradientOverlayDescriptor()
    {
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[3]
        {
                CreateBlendModeDescriptor(StringTable.DecodeString(2109610988), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                },
                OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109622944))
        });
        // isOverlay is true, so the overlay variant of the enumerated entry is used instead of the
        // stroke-fill variant.
        list.AddRange(CreateGradientStructures(true));
        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.GradientOverlay)), new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.GradientOverlay)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// Eleven entries: the base booleans, Normal blend mode, 100 percent, an empty color, and a
    /// pattern reference built by CreateStringDescriptor from two fixed decoded strings. Then come
    /// a 0 angle, a 100 percent unit, a true boolean and a nested descriptor of two doubles both
    /// set to 0. Unlike the stroke's pattern fill, the pattern id here is fixed rather than a new
    /// GUID.
    /// </summary>
    internal static DescriptorStructure CreatePatternOverlayDescriptor()
    {
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[8]
        {
                CreateBlendModeDescriptor(StringTable.DecodeString(2109610988), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                },
                OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109622944)),
                CreateStringDescriptor(StringTable.DecodeString(2109663531), StringTable.DecodeString(2109663557)),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610461)))
                {
                    UnitType = UnitTypes.Angle,
                    Value = 0.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610473)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109610466)))
                {
                    Value = true
                },
                new DescriptorStructure(new ClassID(StringTable.DecodeString(2109610311)), new ClassID(StringTable.DecodeString(2109663376)), StringTable.DecodeString(2109579731), new DoubleStructure(new ClassID(StringTable.DecodeString(2109617989)), 0.0), new DoubleStructure(new ClassID(StringTable.DecodeString(2109610798)), 0.0))
        });
        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.PatternOverlay)), new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.PatternOverlay)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// The entry count depends on the fill type: ten for Color, eighteen for Gradient and fourteen
    /// for Pattern. That is nine fixed entries plus one, nine or five fill entries. The second
    /// enumerated entry stores FillTypeConverter.FillTypeToString(fillType), so the recorded fill
    /// kind and the fill entries that follow always agree.
    /// </summary>
    internal static DescriptorStructure CreateStrokeDescriptor(FillType fillType)
    {
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[6]
        {
                new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109663938)), new ClassID(StringTable.DecodeString(2109663391)), new ClassID(StringTable.DecodeString(2109663763))),
                new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109610278)), new ClassID(StringTable.DecodeString(2109611220)), new ClassID(FillTypeConverter.FillTypeToString(fillType))),
                CreateBlendModeDescriptor(StringTable.DecodeString(2109610988), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Normal),
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109663959)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 2.0
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109663945)))
                {
                    Value = false
                }
        });
        // The fill entries go last. A fill type other than Color, Gradient or Pattern throws from
        // CreateFillStructures after the other entries are built.
        list.AddRange(CreateFillStructures(fillType));
        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.Stroke)), new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.Stroke)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// The two color descriptors are created up front and placed right after their blend-mode
    /// entries: Screen for the first pair, Multiply for the second. Each pair is followed by a 50
    /// percent unit. In total the descriptor has 22 entries: the three base booleans plus nineteen.
    /// </summary>
    internal static DescriptorStructure CreateBevelEmbossDescriptor()
    {
        DescriptorStructure highlightColor = OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109663370));
        DescriptorStructure shadowColor = OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109663409));
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[19]
        {
                CreateBlendModeDescriptor(StringTable.DecodeString(2109663420), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Screen),
                highlightColor,
                new UnitStructure(new ClassID(StringTable.DecodeString(2109663403)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 50.0
                },
                CreateBlendModeDescriptor(StringTable.DecodeString(2109663446), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Multiply),
                shadowColor,
                new UnitStructure(new ClassID(StringTable.DecodeString(2109663453)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 50.0
                },
                new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109663432)), new ClassID(StringTable.DecodeString(2109663432)), new ClassID(StringTable.DecodeString(2109663873))),
                new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109663479)), new ClassID(StringTable.DecodeString(2109663458)), new ClassID(StringTable.DecodeString(2109663465))),
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109609465)))
                {
                    Value = true
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609382)))
                {
                    UnitType = UnitTypes.Angle,
                    Value = 90.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109663252)))
                {
                    UnitType = UnitTypes.Angle,
                    Value = 30.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109663235)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 1.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609415)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 0.0
                },
                new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109663246)), new ClassID(StringTable.DecodeString(2109663285)), new ClassID(StringTable.DecodeString(2109663264))),
                new DescriptorStructure(new ClassID(StringTable.DecodeString(2109609240)), new ClassID(StringTable.DecodeString(2109663279)), StringTable.DecodeString(2109579731), new StringStructure(new ClassID(StringTable.DecodeString(2109610355)), StringTable.DecodeString(2109663322)), new ListStructure(new ClassID(StringTable.DecodeString(2109609223)), new OSTypeStructure[] { new DescriptorStructure(ClassID.amqu(), new ClassID(StringTable.DecodeString(2109609266)), StringTable.DecodeString(2109579731), new DoubleStructure(new ClassID(StringTable.DecodeString(2109617989)), 0.0), new DoubleStructure(new ClassID(StringTable.DecodeString(2109610798)), 0.0)), new DescriptorStructure(ClassID.amqu(), new ClassID(StringTable.DecodeString(2109609266)), StringTable.DecodeString(2109579731), new DoubleStructure(new ClassID(StringTable.DecodeString(2109617989)), 255.0), new DoubleStructure(new ClassID(StringTable.DecodeString(2109610798)), 255.0)) })),
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109663329)))
                {
                    Value = false
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109665178)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 0.0
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109665153))),
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109665200)))
        });
        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.BevelEmboss)), new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.BevelEmboss)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// Twelve entries: the base booleans, Multiply blend mode, an empty color, two true booleans, a
    /// 50 percent unit, a 90 angle, pixel units 16 and 25, and the nested two-point descriptor.
    /// </summary>
    internal static DescriptorStructure CreateSatinDescriptor()
    {
        List<OSTypeStructure> list = CreateBaseStructures();
        list.AddRange(new OSTypeStructure[9]
        {
                CreateBlendModeDescriptor(StringTable.DecodeString(2109610988), StringTable.DecodeString(2109610779), Aspose.PSD.FileFormats.Core.Blending.BlendMode.Multiply),
                OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109622944)),
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109618032)))
                {
                    Value = true
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109665185)))
                {
                    Value = true
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 50.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609382)))
                {
                    UnitType = UnitTypes.Angle,
                    Value = 90.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609389)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 16.0
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109609415)))
                {
                    UnitType = UnitTypes.Pixels,
                    Value = 25.0
                },
                new DescriptorStructure(new ClassID(StringTable.DecodeString(2109665196)), new ClassID(StringTable.DecodeString(2109663279)), StringTable.DecodeString(2109579731), new StringStructure(new ClassID(StringTable.DecodeString(2109610355)), StringTable.DecodeString(2109663322)), new ListStructure(new ClassID(StringTable.DecodeString(2109609223)), new OSTypeStructure[] { new DescriptorStructure(ClassID.amqu(), new ClassID(StringTable.DecodeString(2109609266)), StringTable.DecodeString(2109579731), new DoubleStructure(new ClassID(StringTable.DecodeString(2109617989)), 0.0), new DoubleStructure(new ClassID(StringTable.DecodeString(2109610798)), 0.0)), new DescriptorStructure(ClassID.amqu(), new ClassID(StringTable.DecodeString(2109609266)), StringTable.DecodeString(2109579731), new DoubleStructure(new ClassID(StringTable.DecodeString(2109617989)), 255.0), new DoubleStructure(new ClassID(StringTable.DecodeString(2109610798)), 255.0)) }))
        });
        return new DescriptorStructure(new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.Satin)), new ClassID(EffectKeyResolver.tsu(LayerEffectsTypes.Satin)), StringTable.DecodeString(2109579731), list.ToArray());
    }

    /// <summary>
    /// Returns null both for a null kind and for any kind outside the five multi kinds, so
    /// AddStructure drops records from such lists instead of throwing.
    /// </summary>
    private static LayerEffectsTypes? ToLayerEffectsType(EffectKind? kind)
    {
        if (!kind.HasValue)
        {
            return null;
        }

        switch (kind.GetValueOrDefault())
        {
            case EffectKind.DropShadowMulti:
                return LayerEffectsTypes.DropShadow;
            case EffectKind.InnerShadowMulti:
                return LayerEffectsTypes.InnerShadow;
            case EffectKind.StrokeMulti:
                return LayerEffectsTypes.Stroke;
            case EffectKind.GradientFillMulti:
                return LayerEffectsTypes.GradientOverlay;
            case EffectKind.SolidFillMulti:
                return LayerEffectsTypes.ColorOverlay;
            default:
                return null;
        }
    }

    /// <summary>
    /// Painters are appended in the order structures arrive. A null from WrapStructure is skipped,
    /// so the effect list can be shorter than the structure list. WrapStructure can still throw for
    /// an out-of-range type value.
    /// </summary>
    private static void AddEffect(LayerEffectsSettings settings, OSTypeStructure structure, LayerEffectsTypes? effectType)
    {
        ILayerPainter layerEffect = WrapStructure(structure, effectType);
        if (layerEffect != null)
        {
            settings.GetEffects().Add(layerEffect);
        }
    }

    /// <summary>
    /// Color gives one empty color descriptor, Gradient gives the nine non-overlay gradient
    /// entries, and Pattern gives five entries. The pattern id is a new GUID string, so every call
    /// produces a different id.
    /// </summary>
    private static OSTypeStructure[] CreateFillStructures(FillType fillType)
    {
        switch (fillType)
        {
            case FillType.Color:
                return new OSTypeStructure[1]
                {
                        OSTypeStructure.amxu(Color.Empty, StringTable.DecodeString(2109622944))
                };
            case FillType.Gradient:
                return CreateGradientStructures(false);
            case FillType.Pattern:
                return new OSTypeStructure[5]
                {
                        CreateStringDescriptor(StringTable.DecodeString(2109663531), Guid.NewGuid().ToString()),
                        new UnitStructure(new ClassID(StringTable.DecodeString(2109610473)))
                        {
                            UnitType = UnitTypes.Percent,
                            Value = 100.0
                        },
                        new BooleanStructure(new ClassID(StringTable.DecodeString(2109610328), true)),
                        new UnitStructure(new ClassID(StringTable.DecodeString(2109610461)))
                        {
                            UnitType = UnitTypes.Angle,
                            Value = 0.0
                        },
                        new DescriptorStructure(new ClassID(StringTable.DecodeString(2109610311)), new ClassID(StringTable.DecodeString(2109663376)), StringTable.DecodeString(2109579731), new UnitStructure(new ClassID(StringTable.DecodeString(2109617989)), 0.0, UnitTypes.Percent), new UnitStructure(new ClassID(StringTable.DecodeString(2109610798)), 0.0, UnitTypes.Percent))
                };
        }

        // Any other FillType value throws with the decoded prefix and the value's name.
        throw new PsdImageArgumentException(StringTable.DecodeString(2109611633) + fillType.ToString());
    }

    /// <summary>
    /// Creates a descriptor with the same decoded name for both class identifiers and two string
    /// entries, name first and id second. Callers pass either fixed decoded strings or a fresh GUID
    /// as the id.
    /// </summary>
    public static DescriptorStructure CreateStringDescriptor(string name, string id)
    {
        return new DescriptorStructure(new ClassID(StringTable.DecodeString(2109610285)), new ClassID(StringTable.DecodeString(2109610285)), StringTable.DecodeString(2109579731), new StringStructure(new ClassID(StringTable.DecodeString(2109610355)))
        {
            Value = name
        }, new StringStructure(new ClassID(StringTable.DecodeString(2109610366)))
        {
            Value = id
        });
    }

    /// <summary>
    /// Always returns nine entries. The first is a gradient descriptor holding a name string, an
    /// enumerated entry, the double 4096.0 and two stop lists. The color stops run from black at
    /// location 0 to white at 4096, both with midpoint 50. The opacity-style stops run from 100
    /// percent at 0 to 50 percent at 4096. The stop locations 0 and 4096 match the 4096.0 stored
    /// before the lists.
    /// </summary>
    internal static OSTypeStructure[] CreateGradientStructures(bool isOverlay)
    {
        List<OSTypeStructure> list = new List<OSTypeStructure>();
        list.Add(new DescriptorStructure(new ClassID(StringTable.DecodeString(2109610454)), new ClassID(StringTable.DecodeString(2109611552)), StringTable.DecodeString(2109611567), new StringStructure(new ClassID(StringTable.DecodeString(2109610355)), StringTable.DecodeString(2109665243)), new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109610341)), new ClassID(StringTable.DecodeString(2109610341)), new ClassID(StringTable.DecodeString(2109665262))), new DoubleStructure(new ClassID(StringTable.DecodeString(2109610128)), 4096.0), new ListStructure(new ClassID(StringTable.DecodeString(2109610143)))
        {
            Types = new OSTypeStructure[2]
            {
                    CreateColorStopDescriptor(RawColorHelper.CreateArgb8BitColor(Color.Black), 0, 50, ColorTransformKind.Quantize),
                    CreateColorStopDescriptor(RawColorHelper.CreateArgb8BitColor(Color.White), 4096, 50, ColorTransformKind.Quantize)
            }
        }, new ListStructure(new ClassID(StringTable.DecodeString(2109610122)))
        {
            Types = new OSTypeStructure[2]
            {
                    CreatePercentDescriptor(100.0, 0, 50),
                    CreatePercentDescriptor(50.0, 4096, 50)
            }
        }));
        // Only this entry differs between the overlay and the stroke fill: its key and enumerated
        // value change, while its type name is the same.
        if (isOverlay)
        {
            list.Add(new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109610299)), new ClassID(StringTable.DecodeString(2109611550)), new ClassID(StringTable.DecodeString(2109665045))));
        }
        else
        {
            list.Add(new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109610260)), new ClassID(StringTable.DecodeString(2109611550)), new ClassID(StringTable.DecodeString(2109665024))));
        }

        // The seven shared entries follow in a fixed order: a 90 angle, an enumerated entry, two
        // false booleans, a 100 percent unit, a true boolean and an offset descriptor of two zero
        // Percent units.
        list.AddRange(new OSTypeStructure[7]
        {
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610461)))
                {
                    UnitType = UnitTypes.Angle,
                    Value = 90.0
                },
                new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109501882)), new ClassID(StringTable.DecodeString(2109611539)), new ClassID(StringTable.DecodeString(2109610210))),
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109610440)))
                {
                    Value = false
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109610487)))
                {
                    Value = false
                },
                new UnitStructure(new ClassID(StringTable.DecodeString(2109610473)))
                {
                    UnitType = UnitTypes.Percent,
                    Value = 100.0
                },
                new BooleanStructure(new ClassID(StringTable.DecodeString(2109610466)))
                {
                    Value = true
                },
                new DescriptorStructure(new ClassID(StringTable.DecodeString(2109610837)), new ClassID(StringTable.DecodeString(2109663376)), StringTable.DecodeString(2109579731), new UnitStructure(new ClassID(StringTable.DecodeString(2109617989)), 0.0, UnitTypes.Percent), new UnitStructure(new ClassID(StringTable.DecodeString(2109610798)), 0.0, UnitTypes.Percent))
        });
        return list.ToArray();
    }

    /// <summary>
    /// The RawColor is converted to a Color through GetAsInt and Color.FromArgb, so the 32-bit ARGB
    /// value from GetAsInt is what gets stored. The enumerated entry records
    /// ModeNames.GetModeName(colorMethod). Location and midpoint are stored as integers under the
    /// same keys CreatePercentDescriptor uses.
    /// </summary>
    internal static DescriptorStructure CreateColorStopDescriptor(RawColor color, int location, int midpoint, ColorTransformKind colorMethod)
    {
        return new DescriptorStructure(ClassID.amqu(), new ClassID(StringTable.DecodeString(2109665039)), StringTable.DecodeString(2109579731), OSTypeStructure.amxu(Color.FromArgb(color.GetAsInt()), StringTable.DecodeString(2109622944)), new EnumeratedDescriptorStructure(new ClassID(StringTable.DecodeString(2109501882)), new ClassID(StringTable.DecodeString(2109665082)), new ClassID(ModeNames.GetModeName(colorMethod))), new IntegerStructure(new ClassID(StringTable.DecodeString(2109665057)), location), new IntegerStructure(new ClassID(StringTable.DecodeString(2109665068)), midpoint));
    }

    /// <summary>
    /// Returns a decoded key only for the five types that have multi variants, and null for every
    /// other type, without throwing.
    /// </summary>
    internal static string GetEffectKeyName(LayerEffectsTypes effectType)
    {
        switch (effectType)
        {
            case LayerEffectsTypes.DropShadow:
                return StringTable.DecodeString(2109663844);
            case LayerEffectsTypes.InnerShadow:
                return StringTable.DecodeString(2109663646);
            case LayerEffectsTypes.Stroke:
                return StringTable.DecodeString(2109663682);
            case LayerEffectsTypes.GradientOverlay:
                return StringTable.DecodeString(2109663658);
            case LayerEffectsTypes.ColorOverlay:
                return StringTable.DecodeString(2109663665);
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds one transparency-style stop: the percent as a Percent unit, then location and
    /// midpoint as integers. For example, 50.0, 4096 and 50 give the gradient's second stop at the
    /// end of the range.
    /// </summary>
    internal static DescriptorStructure CreatePercentDescriptor(double percent, int location, int midpoint)
    {
        return new DescriptorStructure(ClassID.amqu(), new ClassID(StringTable.DecodeString(2109609240)), StringTable.DecodeString(2109579731), new UnitStructure(new ClassID(StringTable.DecodeString(2109610758)), percent, UnitTypes.Percent), new IntegerStructure(new ClassID(StringTable.DecodeString(2109665057)), location), new IntegerStructure(new ClassID(StringTable.DecodeString(2109665068)), midpoint));
    }

    /// <summary>
    /// A new list is created on every call, so builders can append to it without affecting one
    /// another. Every default descriptor therefore starts with these three booleans, in this order:
    /// false, false, true.
    /// </summary>
    private static List<OSTypeStructure> CreateBaseStructures()
    {
        List<OSTypeStructure> list = new List<OSTypeStructure>();
        list.Add(new BooleanStructure(new ClassID(StringTable.DecodeString(2109604915)))
        {
            Value = false
        });
        list.Add(new BooleanStructure(new ClassID(StringTable.DecodeString(2109609345)))
        {
            Value = false
        });
        list.Add(new BooleanStructure(new ClassID(StringTable.DecodeString(2109609395)))
        {
            Value = true
        });
        return list;
    }

    /// <summary>
    /// The value name comes from BlendModeConverter.BlendModeName. Every builder here passes the
    /// same decoded type name, and only the key and the blend mode vary.
    /// </summary>
    private static EnumeratedDescriptorStructure CreateBlendModeDescriptor(string layerEffectsOsTypes, string typeName, Aspose.PSD.FileFormats.Core.Blending.BlendMode blendMode)
    {
        return new EnumeratedDescriptorStructure(new ClassID(layerEffectsOsTypes), new ClassID(typeName), new ClassID(BlendModeConverter.BlendModeName(blendMode)));
    }
}
