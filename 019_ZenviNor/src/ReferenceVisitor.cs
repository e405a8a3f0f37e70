/*
 * Accepts only ReferenceItem commands and throws, naming both types, for any other. It converts
 * the item's value with GeometryConverter3.ToInternal and passes the result to the brush.
 */
using System;

internal sealed class ReferenceVisitor : ProcessorBase2
{
    public override void Process(Element5 command, bool consoleMode, IRenderState st)
    {
        ReferenceItem header;
        ReferenceItem header1 = command as ReferenceItem;
        if (header1 == null)
        {
            throw new ArgumentException(this.GetType().Name + " was used to represent " + command.GetType().Name);
        }
        header = header1;
        st.GetBrush().bfcg().dksk(GeometryConverter3.ToInternal(header.fgdm()));
    }
}
