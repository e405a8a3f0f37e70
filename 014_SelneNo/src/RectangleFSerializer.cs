/*
 * Writes a hyperlink to a binary stream as a presence flag, then its rectangle and target through
 * converters from ConverterRegistry, then its hyperlink type, jump type, page and local flag.
 * Reading takes the values back in that same order and picks the Hyperlink2 constructor from them.
 */
using System;

/// <summary>
/// Serializes hyperlinks together with their active rectangle.
/// </summary>
internal sealed class RectangleFSerializer : IBinarySerializer
{
    public void WriteObject(Object obj, System.IO.BinaryWriter writer)
    {
        // A false flag on its own stands for null, and ReadObject returns null when it reads one.
        writer.Write(obj != null);
        if (obj == null)
        {
            return;
        }

        var rectangleFQuavalior = ConverterRegistry.Resolve(typeof(System.Drawing.RectangleF));
        var stringQuavalior = ConverterRegistry.Resolve(typeof(string));
        var hyperlink = (Hyperlink2)obj;

        rectangleFQuavalior.WriteObject(hyperlink.GetActiveRectangle(), writer);
        stringQuavalior.WriteObject(hyperlink.GetTarget(), writer);
        writer.Write((int)hyperlink.GetHyperlinkType());
        writer.Write((int)hyperlink.GetJumpType());
        writer.Write(hyperlink.GetPage());
        writer.Write(hyperlink.GetIsLocal());
    }

    public Object ReadObject(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        var rectangleFQuavalior = ConverterRegistry.Resolve(
            typeof(System.Drawing.RectangleF));
        var stringQuavalior = ConverterRegistry.Resolve(typeof(string));

        var region = (System.Drawing.RectangleF)rectangleFQuavalior.ReadObject(reader);
        var label = (string)stringQuavalior.ReadObject(reader);
        int hyperlinkType = reader.ReadInt32();
        ObjectValue jumpType = (ObjectValue)reader.ReadInt32();
        int page = reader.ReadInt32();
        bool isLocal = reader.ReadBoolean();

        // Type 0 rebuilds a link with a text target, which gets a prefix when the link was local.
        // For other types, a page of -1 selects the jump-type constructor, and any other page
        // value selects the page constructor.
        if (hyperlinkType == 0)
        {
            if (isLocal)
            {
                label = SelneNo.SharedlRes.classification_ + label;
            }

            return new Hyperlink2(region, label);
        }

        if (page == -1)
        {
            return new Hyperlink2(region, jumpType);
        }

        return new Hyperlink2(region, page);
    }
}
