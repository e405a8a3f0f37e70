/*
 * Maps each SymbolKind to the element type that represents it, so an element can be created from a
 * record's kind and a kind recovered from an element. The static constructor fills the table once.
 * Create looks up a record's block kind and instantiates the mapped type. GetCode works the other
 * way, scanning the table for the element's exact runtime type. Unknown kinds become a
 * PaletteIndexHolder, which has no entry, so GetCode reports such an element as
 * SymbolKind.Undefined.
 */
using System;
using System.Collections.Generic;

internal static class TypeRegistry
{
    /// <summary>
    /// Dictionary of symbol kinds and element types
    /// </summary>
    private static readonly Dictionary<SymbolKind, Type> typeMap;

    /// <summary>
    /// Runs once before the first use of TypeRegistry. Dictionary.Add throws on a repeated key, so
    /// listing a kind twice makes type initialisation fail and every later call throw
    /// TypeInitializationException.
    /// </summary>
    static TypeRegistry()
    {
        // Entries are added only here; the rest of the class only reads the table.
        typeMap = new Dictionary<SymbolKind, Type>();
        typeMap.Add(SymbolKind.ElementProperties, typeof(ElementProperties));
        typeMap.Add(SymbolKind.ElementRecord, typeof(ElementRecord));
        typeMap.Add(SymbolKind.SettingValue, typeof(SettingValue));
        typeMap.Add(SymbolKind.TargetHolder, typeof(TargetHolder));
        typeMap.Add(SymbolKind.IndexedTarget, typeof(IndexedTarget));
        typeMap.Add(SymbolKind.DefinitionNode, typeof(DefinitionNode));
        typeMap.Add(SymbolKind.LinkedItemHolder, typeof(LinkedItemHolder));
        typeMap.Add(SymbolKind.ClassRecordFlags, typeof(ClassRecordFlags));
        typeMap.Add(SymbolKind.HandleHolder4, typeof(HandleHolder4));
        typeMap.Add(SymbolKind.DecodeContext2, typeof(DecodeContext2));
        typeMap.Add(SymbolKind.SettingsHolder3, typeof(SettingsHolder3));
        typeMap.Add(SymbolKind.ZbdHolder, typeof(ZbdHolder));
        typeMap.Add(SymbolKind.ScriptState, typeof(ScriptState));
        typeMap.Add(SymbolKind.PointRecord, typeof(PointRecord));
        typeMap.Add(SymbolKind.PointSetData, typeof(PointSetData));
        typeMap.Add(SymbolKind.PointPrimitive2, typeof(PointPrimitive2));
        typeMap.Add(SymbolKind.PaintableShape, typeof(PaintableShape));
        typeMap.Add(SymbolKind.PointNode3, typeof(PointNode3));
        typeMap.Add(SymbolKind.HeaderElement, typeof(HeaderElement));
        typeMap.Add(SymbolKind.ShortValueHolder2, typeof(ShortValueHolder2));
        typeMap.Add(SymbolKind.BoundsHolder, typeof(BoundsHolder));
        typeMap.Add(SymbolKind.ItemCountProxy, typeof(ItemCountProxy));
        typeMap.Add(SymbolKind.CountValue, typeof(CountValue));
        typeMap.Add(SymbolKind.ContextHolder10, typeof(ContextHolder10));
        typeMap.Add(SymbolKind.IndexedNode2, typeof(IndexedNode2));
        typeMap.Add(SymbolKind.ComplexElement, typeof(ComplexElement));
        typeMap.Add(SymbolKind.TargetLevelState, typeof(TargetLevelState));
        typeMap.Add(SymbolKind.Extent, typeof(Extent));
        typeMap.Add(SymbolKind.IntValueHolder3, typeof(IntValueHolder3));
        typeMap.Add(SymbolKind.NodeReference, typeof(NodeReference));
        typeMap.Add(SymbolKind.RectangleHolder, typeof(RectangleHolder));
        typeMap.Add(SymbolKind.RectangleElement2, typeof(RectangleElement2));
        typeMap.Add(SymbolKind.GraphicsHeaderRecord, typeof(GraphicsHeaderRecord));
        typeMap.Add(SymbolKind.CounterHolder2, typeof(CounterHolder2));
        typeMap.Add(SymbolKind.IntegerValueElement, typeof(IntegerValueElement));
        typeMap.Add(SymbolKind.LevelHolder, typeof(LevelHolder));
        typeMap.Add(SymbolKind.ToolContext, typeof(ToolContext));
        typeMap.Add(SymbolKind.ZvqValueHolder, typeof(ZvqValueHolder));
        typeMap.Add(SymbolKind.ReferenceItem, typeof(ReferenceItem));
        typeMap.Add(SymbolKind.PointNode, typeof(PointNode));
        typeMap.Add(SymbolKind.PairedValueHolder, typeof(PairedValueHolder));
        typeMap.Add(SymbolKind.CounterState3, typeof(CounterState3));
        typeMap.Add(SymbolKind.ShapeReference, typeof(ShapeReference));
        typeMap.Add(SymbolKind.ValueItem, typeof(ValueItem));
        typeMap.Add(SymbolKind.EntityReference2, typeof(EntityReference2));
        typeMap.Add(SymbolKind.ShortQuad, typeof(ShortQuad));
        typeMap.Add(SymbolKind.CoefficientBlock, typeof(CoefficientBlock));
        typeMap.Add(SymbolKind.ReferenceNode, typeof(ReferenceNode));
        typeMap.Add(SymbolKind.RecordHeader8, typeof(RecordHeader8));
        typeMap.Add(SymbolKind.IndexSpan, typeof(IndexSpan));
        typeMap.Add(SymbolKind.LayerReference2, typeof(LayerReference2));
        typeMap.Add(SymbolKind.BlobModel, typeof(BlobModel));
        typeMap.Add(SymbolKind.OwnerHolder6, typeof(OwnerHolder6));
        typeMap.Add(SymbolKind.IntValueBox, typeof(IntValueBox));
        typeMap.Add(SymbolKind.ShortPair, typeof(ShortPair));
        typeMap.Add(SymbolKind.MetadataRecord5, typeof(MetadataRecord5));
        typeMap.Add(SymbolKind.EdgePoints, typeof(EdgePoints));
        typeMap.Add(SymbolKind.DimensionStyle, typeof(DimensionStyle));
        typeMap.Add(SymbolKind.IndexedSource2, typeof(IndexedSource2));
        typeMap.Add(SymbolKind.CachedCountProvider, typeof(CachedCountProvider));
        typeMap.Add(SymbolKind.LineSegment3, typeof(LineSegment3));
        typeMap.Add(SymbolKind.PointPair, typeof(PointPair));
        typeMap.Add(SymbolKind.TiffRasterData, typeof(ITiffRasterData));
        typeMap.Add(SymbolKind.BoundedElement2, typeof(BoundedElement2));
        typeMap.Add(SymbolKind.DrawingEntityData, typeof(DrawingEntityData));
        typeMap.Add(SymbolKind.EncodingSettings2, typeof(EncodingSettings2));
        typeMap.Add(SymbolKind.DocumentPayload, typeof(DocumentPayload));
        typeMap.Add(SymbolKind.ResourceHolder8, typeof(ResourceHolder8));
        typeMap.Add(SymbolKind.SampleSet2, typeof(SampleSet2));
        typeMap.Add(SymbolKind.EndMarker, typeof(EndMarker));
    }

    /// <summary>
    /// Instantiates through the mapped type's public parameterless constructor;
    /// Activator.CreateInstance throws if there is none. A mapped type that doesn't derive from
    /// Element5 fails the cast with InvalidCastException.
    /// </summary>
    internal static Element5 Create(PositionedRecord v1)
    {
        // Example: SymbolKind.Undefined, which the table doesn't list, yields a new
        // PaletteIndexHolder rather than a KeyNotFoundException. The block is read twice, once for
        // ContainsKey and once for the indexer.
        return typeMap.ContainsKey(v1.GetBlock()) ? (Element5)Activator.CreateInstance(typeMap[v1.GetBlock()]) : new PaletteIndexHolder();
    }

    /// <summary>
    /// Get the symbol kind of an element
    /// </summary>
    /// <param name="v2">element to identify</param>
    /// <returns>Identified symbol kind</returns>
    internal static SymbolKind GetCode(Element5 v2)
    {
        // Linear scan comparing exact runtime types, so a subclass of a mapped type isn't
        // recognised and the cost grows with the table. The first match in enumeration order wins.
        foreach (KeyValuePair<SymbolKind, Type> pair in typeMap)
        {
            if (pair.Value == v2.GetType())
            {
                SymbolKind v1 = pair.Key;
                return v1;
            }
        }
        // Reached for any type absent from the table, including Create's PaletteIndexHolder
        // fallback. Calling Create and then GetCode on an unknown kind therefore gives Undefined,
        // not the original kind.
        return SymbolKind.Undefined;
    }
}
