/*
 * Looks up tag names in a static table filled once by the static constructor and creates a fresh
 * writer for each request. Registered names get an instance of their mapped type through its
 * parameterless constructor, and any other name gets a NamedFormatWriter carrying that name.
 * Several types sit under more than one name, so distinct tags can yield writers of the same
 * class. After the static constructor the table is only read.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Maps tag names to the writer types created for them.
/// </summary>
internal sealed class TypeRegistry
{
    /// <summary>
    /// Keys use the default string comparer, so lookups are case-sensitive ordinal matches; a null
    /// key makes ContainsKey throw ArgumentNullException.
    /// </summary>
    private static Dictionary<string, Type> registeredTypes;


    /// <summary>
    /// Registers 66 names. Dictionary.Add throws on a repeated key, so if two decoded names were
    /// equal, the type initializer would fail and every later use of TypeRegistry would throw
    /// TypeInitializationException.
    /// </summary>
    static TypeRegistry()
    {
        registeredTypes = new Dictionary<string, Type>();
        registeredTypes.Add(StringTable.DecodeString(2109492347), typeof(ShapeBoundsOperator));
        registeredTypes.Add(StringTable.DecodeString(2109492320), typeof(MappedType02));
        registeredTypes.Add(StringTable.DecodeString(2109492329), typeof(AiDocumentWriter));
        registeredTypes.Add(StringTable.DecodeString(2109490065), typeof(AiVersionTracker));
        registeredTypes.Add(StringTable.DecodeString(2109490073), typeof(AiLayerRenderer2));
        // MappedType06 is registered under two names; repeated types elsewhere in this list work
        // the same way, with each name creating its own instance.
        registeredTypes.Add(StringTable.DecodeString(2109493107), typeof(MappedType06));
        registeredTypes.Add(StringTable.DecodeString(2109490054), typeof(MappedType06));
        registeredTypes.Add(StringTable.DecodeString(2109490060), typeof(MappedType07));
        registeredTypes.Add(StringTable.DecodeString(2109490106), typeof(AiLayerRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109490083), typeof(AiImageHolder));
        registeredTypes.Add(StringTable.DecodeString(2109490088), typeof(StrokeCursor));
        registeredTypes.Add(StringTable.DecodeString(2109490128), typeof(MappedType11));
        registeredTypes.Add(StringTable.DecodeString(2109490137), typeof(AiFormatReader));
        registeredTypes.Add(StringTable.DecodeString(2109492537), typeof(AiLayerImporter));
        registeredTypes.Add(StringTable.DecodeString(2109490118), typeof(AiVersionRecord));
        registeredTypes.Add(StringTable.DecodeString(2109492257), typeof(AiGraphicState));
        registeredTypes.Add(StringTable.DecodeString(2109492265), typeof(AiGraphicState));
        registeredTypes.Add(StringTable.DecodeString(2109490126), typeof(AiDocumentWriter3));
        registeredTypes.Add(StringTable.DecodeString(2109490166), typeof(MappedType17));
        registeredTypes.Add(StringTable.DecodeString(2109490174), typeof(AiDocumentWriter3));
        registeredTypes.Add(StringTable.DecodeString(2109493113), typeof(MappedType17));
        registeredTypes.Add(StringTable.DecodeString(2109492872), typeof(QuadrilateralShape));
        registeredTypes.Add(StringTable.DecodeString(2109492864), typeof(QuadrilateralShape));
        registeredTypes.Add(StringTable.DecodeString(2109490151), typeof(MappedType19));
        registeredTypes.Add(StringTable.DecodeString(2109490159), typeof(MappedType19));
        registeredTypes.Add(StringTable.DecodeString(2109501517), typeof(MappedType20));
        registeredTypes.Add(StringTable.DecodeString(2109489943), typeof(MappedType20));
        registeredTypes.Add(StringTable.DecodeString(2109489948), typeof(MappedType21));
        // This line, the next one and two more below map four names to AiColorConverter.
        registeredTypes.Add(StringTable.DecodeString(2109489924), typeof(AiColorConverter));
        registeredTypes.Add(StringTable.DecodeString(2109489933), typeof(AiColorConverter));
        registeredTypes.Add(StringTable.DecodeString(2109489978), typeof(DashEffect));
        registeredTypes.Add(StringTable.DecodeString(2109489954), typeof(LineCapStyler));
        registeredTypes.Add(StringTable.DecodeString(2109489962), typeof(LineJoinHandler));
        registeredTypes.Add(StringTable.DecodeString(2109490002), typeof(StrokeWidthHandler));
        registeredTypes.Add(StringTable.DecodeString(2109490010), typeof(AiColorConverter));
        registeredTypes.Add(StringTable.DecodeString(2109489984), typeof(AiColorConverter));
        registeredTypes.Add(StringTable.DecodeString(2109489998), typeof(AiColorReader));
        registeredTypes.Add(StringTable.DecodeString(2109490039), typeof(AiColorReader));
        registeredTypes.Add(StringTable.DecodeString(2109501865), typeof(MappedType28));
        registeredTypes.Add(StringTable.DecodeString(2109490044), typeof(MappedType28));
        registeredTypes.Add(StringTable.DecodeString(2109492635), typeof(ColorSpaceSetter));
        registeredTypes.Add(StringTable.DecodeString(2109490020), typeof(ColorSpaceSetter));
        // Four consecutive names map to LineShapeHandler.
        registeredTypes.Add(StringTable.DecodeString(2109490029), typeof(LineShapeHandler));
        registeredTypes.Add(StringTable.DecodeString(2109489813), typeof(LineShapeHandler));
        registeredTypes.Add(StringTable.DecodeString(2109489821), typeof(LineShapeHandler));
        registeredTypes.Add(StringTable.DecodeString(2109489797), typeof(LineShapeHandler));
        // This line and the next eight map nine names to PathRenderer, more than for any other
        // type.
        registeredTypes.Add(StringTable.DecodeString(2109504217), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109502539), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109492837), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109489805), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109489845), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109501857), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109489826), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109489834), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109489874), typeof(PathRenderer));
        registeredTypes.Add(StringTable.DecodeString(2109489882), typeof(CommandSink));
        registeredTypes.Add(StringTable.DecodeString(2109489859), typeof(AiExporter));
        registeredTypes.Add(StringTable.DecodeString(2109489864), typeof(ShadingPainter));
        registeredTypes.Add(StringTable.DecodeString(2109489905), typeof(FontSetting));
        registeredTypes.Add(StringTable.DecodeString(2109489918), typeof(TextLayerWriter));
        registeredTypes.Add(StringTable.DecodeString(2109489895), typeof(TextLayerWriter));
        registeredTypes.Add(StringTable.DecodeString(2109489900), typeof(TransformRecord));
        registeredTypes.Add(StringTable.DecodeString(2109489685), typeof(PositionTransform));
        registeredTypes.Add(StringTable.DecodeString(2109489666), typeof(PositionTransform));
        registeredTypes.Add(StringTable.DecodeString(2109489675), typeof(AiDocumentWriter2));
        // CompositeNode3 is the last entry; any new mapping needs a name not already present.
        registeredTypes.Add(StringTable.DecodeString(2109489712), typeof(CompositeNode3));
    }


    /// <summary>
    /// Reports whether Create would instantiate a mapped type rather than fall back to
    /// NamedFormatWriter.
    /// </summary>
    public static bool IsRegistered(string name)
    {
        return registeredTypes.ContainsKey(name);
    }


    /// <summary>
    /// Activator.CreateInstance needs a public parameterless constructor on the mapped type and
    /// otherwise throws MissingMethodException. The result is cast to IAiDocumentWriter, so a
    /// mapped type that does not implement it throws InvalidCastException. Every call returns a new
    /// object.
    /// </summary>
    public static IAiDocumentWriter Create(string name)
    {
        if (IsRegistered(name))
        {
            return (IAiDocumentWriter)Activator.CreateInstance(registeredTypes[name]);
        }
        else
        {
            // Unknown names fall through to a NamedFormatWriter holding the name, so IsRegistered
            // is the way to tell the two cases apart.
            return new NamedFormatWriter(name);
        }
    }
}
