/*
 * Converts tolerance values to and from three named attributes: the unit's X and Y coordinates and
 * the precision. Writing and reading look up the same resource-string names, so the attributes
 * written here are the ones CreateEntry reads back.
 */
using ZenviNor.ImageOptions;

namespace ZenviNor.ImageFormats.Tiff
{
    internal sealed class ShapeSerializer5 : TiffTagWriter2
    {
        [System.Runtime.CompilerServices.SpecialName]
        protected override string TypeName()
        {
            return ResourceStrings2.GetString(-923307356);
        }

        public override bool CanHandle(NodeBase5 node)
        {
            return node is ToleranceValue;
        }

        protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
        {
            // Relies on CanHandle having accepted the node; for any other node type the cast
            // yields null.
            ToleranceValue tolerance = node as ToleranceValue;
            FloatPoint size = tolerance.GetUnit();
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923311213), size.GetX());
            size = tolerance.GetUnit();
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923311257), size.GetY());
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922774855), tolerance.GetPrecision());
        }

        protected override NodeBase5 CreateEntry(ScopedValueReader reader)
        {
            if (reader.TryGetFloat(ResourceStrings2.GetString(-923311213), out float x) && reader.TryGetFloat(ResourceStrings2.GetString(-923311257), out float y))
            {
                // Precision is optional when reading. Without it, the two-coordinate constructor
                // is used, and a missing X or Y yields null instead of a value.
                if (reader.TryGetInt(ResourceStrings2.GetString(-922774855), out int precision))
                {
                    return new ToleranceValue(new FloatPoint(x, y), precision);
                }
                return new ToleranceValue(x, y);
            }
            return null;
        }
    }
}
