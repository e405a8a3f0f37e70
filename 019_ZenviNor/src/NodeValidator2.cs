/*
 * Lets only RecordHeader8 elements through; any other element raises ArgumentException naming this
 * processor's type and the element's type.
 */
using System;

internal sealed class NodeValidator2 : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        if (element is RecordHeader8)
        {
            return;
        }
        throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
    }
}
