/*
 * Accepts only IndexedNode2 elements and copies the node's index into the current brush's palette.
 * Any other element type throws ArgumentException naming this type and the element's actual type.
 */
using System;

internal sealed class GraphicsDispatcher : ProcessorBase2
{
    public override void Process(Element5 elemMat, bool f, IRenderState exportContext)
    {
        IndexedNode2 val = (object)elemMat as IndexedNode2;
        if (val == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + elemMat.GetType().Name);
        }
        exportContext.GetBrush().GetPalette().SetIndex(val.GetIndex());
    }
}
