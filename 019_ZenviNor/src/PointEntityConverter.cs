/*
 * Turns a layout node into a text record (position, tag, style and payload) and hands it to
 * RenderText together with the node's owner, scale and offset.
 */
using System;

internal sealed class PointEntityConverter : ContextOwnerBase
{
    public override void ConvertEntity(FileCacheKey key, DeviceContext context)
    {
        // The key must be a LayoutNode, or this cast throws.
        var node = (LayoutNode)key;
        var record = new TextRecord2();
        record.SetFont(new IntegerPoint(node.Level(), node.Index()));
        record.SetShadow(node.Tag());
        record.SetAnchor(node.Style());
        record.SetRawText(node.Payload());
        // The code page is always set to 0 here.
        record.SetCodePage(0);
        this.RenderText(node.Owner(), node.Tag(), node.Scale(), node.Offset(), record, context);
    }
}
