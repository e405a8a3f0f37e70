/*
 * Writes a page link as a presence flag, bounds, target string, kind, jump type, page number and
 * internal flag, and reads those fields back in the same order. The reading side chooses one of
 * three PageLink constructors from the kind and the page index.
 */
using System.IO;
using global::System.Drawing;

internal sealed class JumpInfoSerializer : ISerializer
{
    public void Serialize(object obj, BinaryWriter writer)
    {
        writer.Write(obj != null);
        if (obj == null) return;

        ISerializer rectangleConverter = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        ISerializer stringConverter = SerializerRegistry2.ResolveSerializer(typeof(string));
        var pageLink = (PageLink)obj;
        rectangleConverter.Serialize(pageLink.ReadBounds(), writer);
        stringConverter.Serialize(pageLink.ReadTarget(), writer);
        writer.Write((int)pageLink.ReadKind());
        writer.Write((int)pageLink.ReadJumpType());
        writer.Write(pageLink.ReadPageNumber());
        writer.Write(pageLink.ReadIsInternal());
    }
    public object Deserialize(BinaryReader reader)
    {
        // A false leading flag stands for null, so nothing else follows it.
        if (!reader.ReadBoolean()) return null;

        ISerializer rectangleConverter = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        ISerializer stringConverter = SerializerRegistry2.ResolveSerializer(typeof(string));
        // Bounds and target use the registered RectangleF and string serializers, the same ones
        // used when writing.
        var jumpPageBounds = (RectangleF)rectangleConverter.Deserialize(reader);
        var jumpFile = (string)stringConverter.Deserialize(reader);
        var jumpType = reader.ReadInt32();
        var jumpValue = (Aspose.Rendering.GarmenixJumpType)reader.ReadInt32();
        var pageIndex = reader.ReadInt32();
        var destinationForGoToR = reader.ReadBoolean();

        // Kind 0 builds a link to the target string, which gets a fixed string-table prefix when
        // the final flag was written as true.
        if (jumpType == 0)
        {
            if (destinationForGoToR)
            {
                jumpFile = StringTable.GetString(1522945851) + jumpFile;
            }

            return new PageLink(jumpPageBounds, jumpFile);
        }

        // For any other kind, page index -1 selects the jump-type constructor and any other index
        // the page constructor, e.g. kind 1 with index 3 links to page 3.
        if (pageIndex == -1)
        {
            return new PageLink(jumpPageBounds, jumpValue);
        }

        return new PageLink(jumpPageBounds, pageIndex);
    }
}
