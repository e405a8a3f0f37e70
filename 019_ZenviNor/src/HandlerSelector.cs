/*
 * Picks a handler from the first descriptor in c that is a PsdColorBlock, ViewSettings or
 * TextLabel3; returns null if none is.
 */
using ZenviNor;

[StringValueAttribute]
internal sealed class HandlerSelector
{
    public static FillStyle3 CreateHandler(PsdHeader a, IColorPalette b, ChunkDescriptor[] c, PsdLayerInfo g)
    {
        for (int i = 0; i < c.Length; i++)
        {
            if (c[i] is PsdColorBlock)
            {
                return new FillStyle3(a, b);
            }
            if (c[i] is ViewSettings)
            {
                return new FillStyle3(a, b);
            }

            if (!(c[i] is TextLabel3))
            {
                continue;
            }
            // Only a TextLabel3 match also wires the new handler's ApplyPatternProperties to the
            // layer's image-resources-changed event.
            FillStyle3 handler = new FillStyle3(a, b);
            g.RemoveImageResourcesChangedHandler(handler.ApplyPatternProperties);
            g.AddImageResourcesChangedHandler(handler.ApplyPatternProperties);
            return handler;
        }
        return null;
    }
}
