/*
 * Turns a text element into a ShapeState3 and measures it with the current brush. Elements at
 * level 0 are skipped. Short indices are widened into the cache. When the ClaPageCount style flag
 * is set, keys are built from the name's code page 1250 bytes. A nonzero font charset causes the
 * name to be decoded again through that charset before text bounds are taken.
 */
using System;

internal class TextRecordProcessor : ProcessorBase2
{
    public override void Process(Element5 element, bool collectBounds, IRenderState state)
    {
        if (element is not ElementProperties properties)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        // A level of 0 means no shape is built and nothing is measured.
        if (properties.GetLevel() == 0)
            return;
        ShapeState3 shape = new ShapeState3();
        shape.SetIndex(properties.GetLevel());
        shape.SetName(properties.GetLabel());
        shape.SetStyle((Brush8)properties.GetDepth());
        shape.SetBounds(properties.GetBounds());
        shape.SetLocation(properties.GetLocation());
        if (properties.GetIndices() != null)
        {
            // Each short index is copied into an int array of the same length, keeping its sign.
            shape.SetCache(new int[properties.GetIndices().Length]);
            var n = 0;
            foreach (short t in properties.GetIndices())
                shape.GetCache()[n++] = t;
        }

        if ((shape.GetStyle() & Brush8.ClaPageCount) == Brush8.ClaPageCount)
        {
            // Keys are the raw code page 1250 byte values of the name, so "Ab" gives 65 and 98.
            var bytes = EncodingHelper2.GetEncoding(1250).GetBytes(shape.GetName());
            var length = bytes.Length;
            var numArray = new int[length];
            int i;
            for (i = 0; i < length; ++i)
                numArray[i] = bytes[i];
            shape.SetKeys(numArray);
        }

        {
            int i;
            var encoding = state.GetBrush().GetFont().GetDescriptor().GetCharset();
            if (encoding != 0)
            {
                // The name goes out as code page 1250 bytes and is read back in the font's
                // charset, so the measured text matches that charset.
                var bytes = EncodingHelper2.GetEncoding(1250).GetBytes(shape.GetName());
                shape.SetName(PathGeometry4.GetEncoding(encoding).GetString(bytes));
            }

            {
                var textBounds = state.GetBrush().GetTextBounds(shape, Pen2.OnCurve, 0f, 0f, collectBounds);
                // Text bounds are always computed, but they are pushed into the render state as
                // clip bounds only when collectBounds is set.
                if (collectBounds)
                {
                    for (i = 0; i < textBounds.Length; ++i)
                        state.SetClipBounds(textBounds[i]);
                }
            }
        }
    }
}
