/*
 * Supplies the element writers: GetAllRecords builds a new list of sixteen writer instances on
 * every call, always in the same order, so a caller may change the returned list without affecting
 * later calls.
 */
using System.Collections.Generic;

internal sealed class RecordRegistry
{
    /// <summary>
    /// The registry holds no state, so Create does nothing beyond construction.
    /// </summary>
    public static RecordRegistry Create()
    {
        return new RecordRegistry();
    }
    public IList<ElementWriter2> GetAllRecords()
    {
        return new List<ElementWriter2>
        {
            new SizeElementSerializer(),
            new CanvasSerializer(),
            new ElementSerializer(),
            new NamedPropertyHandler(),
            new PointSeriesCodec(),
            new CurveSegmentSerializer(),
            new ItemFactory5(),
            new MetadataFieldMapper(),
            new FxsConverter(),
            new TextFieldSerializer(),
            new ValueSizeConverter(),
            new ListControlSerializer(),
            new GenericElementSerializer(),
            new LabelConverter(),
            new TextElementHandler(),
            new ImageNodeSerializer()
        };
    }
}
