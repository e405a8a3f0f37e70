/*
 * Writes and reads a LinkTarget as a presence flag followed by its bounds, target text, kind,
 * jump, page index and prefix flag, using registered converters for the rectangle and the string.
 */
using System.IO;

internal sealed class ItemSerializer5 : IBinarySerializer
{
    public void Write(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value != null)
        {
            IBinarySerializer rectSerializer = SerializerRegistry3.GetConverter(typeof(FloatRect));
            IBinarySerializer stringSerializer = SerializerRegistry3.GetConverter(typeof(string));
            LinkTarget link = (LinkTarget)value;
            rectSerializer.Write(link.GetBounds(), writer);
            stringSerializer.Write(link.GetTarget(), writer);
            writer.Write((int)link.GetKind());
            writer.Write((int)link.GetJump());
            writer.Write(link.GetPageIndex());
            writer.Write(link.IsPrefixed());
        }
    }

    public object Read(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }
        IBinarySerializer rectSerializer = SerializerRegistry3.GetConverter(typeof(FloatRect));
        IBinarySerializer stringSerializer = SerializerRegistry3.GetConverter(typeof(string));
        FloatRect bounds = (FloatRect)rectSerializer.Read(reader);
        string text = (string)stringSerializer.Read(reader);
        // Fields come back in the order Write stored them, so these locals hold the kind, the jump
        // as a cursor mode, the page index and the prefix flag.
        int num = reader.ReadInt32();
        CursorMode cursorMode = (CursorMode)reader.ReadInt32();
        int turningCode = reader.ReadInt32();
        bool inverted = reader.ReadBoolean();
        // Kind 0 builds a text link, adding a resource prefix when the flag is set; any other kind
        // gives a cursor-mode link when the page index is −1 and a page link otherwise.
        if (num == 0)
        {
            if (inverted)
            {
                text = ResourceStrings2.GetString(-923331296) + text;
            }
            return new LinkTarget(bounds, text);
        }
        if (turningCode == -1)
        {
            return new LinkTarget(bounds, cursorMode);
        }
        return new LinkTarget(bounds, turningCode);
    }
}
