/// <summary>
/// Converts between Packet and RawPacket in both directions. Packets with special tags carry their
/// text as a length-prefixed UTF-8 string inside the raw data. All other packets keep their text as
/// it is and pass the data or value through Compressor2.Convert.
/// </summary>
internal static class PacketConverter
{
    public static Packet ToPacket(RawPacket packet)
    {
        if (packet == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596811213));
        }
        if (!TagListHelper.IsSpecialTag(packet.GetTag()))
        {
            return DataToPacket(packet);
        }
        return TextToPacket(packet);
    }

    public static RawPacket ToRawPacket(Packet packet)
    {
        if (packet == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596811056));
        }
        if (!TagListHelper.IsSpecialTag(packet.GetTag()))
        {
            return DataToRawPacket(packet);
        }
        return TextToRawPacket(packet);
    }

    private static Packet TextToPacket(RawPacket packet)
    {
        // The first data byte is the UTF-8 byte count, so at most 255 bytes of text are read.
        byte length = packet.GetData()[0];
        string text = System.Text.Encoding.UTF8.GetString(packet.GetData(), 1, (int)length);
        Packet result = new Packet();
        result.SetTag(packet.GetTag());
        result.SetText(text);
        return result;
    }

    private static Packet DataToPacket(RawPacket packet)
    {
        Packet result = new Packet();
        result.SetTag(packet.GetTag());
        result.SetText(packet.GetText());
        result.SetValue(Compressor2.Convert(packet.GetData()));
        return result;
    }

    private static RawPacket TextToRawPacket(Packet packet)
    {
        byte[] text = System.Text.Encoding.UTF8.GetBytes(packet.GetText());
        byte length = (byte)System.Math.Min(text.Length, byte.MaxValue);
        // Backs off over UTF-8 continuation bytes (10xxxxxx) until text[length] is a lead byte, so
        // the cut at 255 bytes leaves out the whole character instead of splitting it.
        while (length < text.Length && (text[length] & 0xC0) == 0x80)
        {
            length--;
        }
        // One length byte, then the text, then six trailing zero bytes.
        byte[] data = new byte[length + 1 + 6];
        data[0] = length;
        System.Array.Copy(text, 0, data, 1, length);
        return new RawPacket(packet.GetTag(), string.Empty, data);
    }

    private static RawPacket DataToRawPacket(Packet packet)
    {
        return new RawPacket(packet.GetTag(), packet.GetText(), Compressor2.Convert(packet.GetValue()));
    }
}
