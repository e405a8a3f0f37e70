/*
 * Converts outline items to and from serialized elements. CanWrite accepts only
 * GarmenixOutlineItem nodes. WriteContent writes the title, level and origin under three
 * string-table keys, and CreateNode reads the same three keys back. Writing and reading use the
 * same keys, so changing a key on one side alone breaks the round trip.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;
internal sealed class OutlineItemConverter : NodeSerializerBase {

    public OutlineItemConverter() {
    }

    protected override string GetElementName() {
        return StringTable.GetString(1522549187);
    }

    public override bool CanWrite(Aspose.Rendering.GarmenixNode node) {
        return node as Aspose.Rendering.GarmenixOutlineItem != null;
    }

    protected override void WriteContent(Aspose.Rendering.GarmenixNode node, LazyStreamReader writer) {
        Aspose.Rendering.GarmenixOutlineItem item = node as Aspose.Rendering.GarmenixOutlineItem;
        writer.Reader().aylc(StringTable.GetString(1522549181), item.GetTitle());
        writer.Reader().aylc(StringTable.GetString(1522549153), item.GetLevel());
        writer.Reader().ayla(StringTable.GetString(1522739171), item.GetOrigin());
    }

    protected override Aspose.Rendering.GarmenixNode CreateNode(GarmenixNodeReader reader) {
        string title;
        System.Drawing.PointF origin;
        int level;
        // The reads stop at the first one that fails, and any missing or unreadable field gives
        // null instead of a node. The constructor takes origin, level and title in that order.
        if (reader.TryReadString(StringTable.GetString(1522549181), out title) && reader.cxel(StringTable.GetString(1522739171), out origin) && reader.TryReadInt32(StringTable.GetString(1522549153), out level)) {
            return new Aspose.Rendering.GarmenixOutlineItem(origin, level, title);
        }

        return null;
    }
}
