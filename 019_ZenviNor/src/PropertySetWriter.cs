/*
 * Serialises a fixed-layout property record of 89 bytes in all. It holds a zero word and the
 * identifier as 64-bit values, then the image's modified time as a Julian day and milliseconds of
 * day, a single byte 4, and eight 64-bit constants.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Cad;

internal sealed class PropertySetWriter : CadObjectWriter
{
    private readonly EldeTix image;
    private int identifier;

    public PropertySetWriter(EldeTix image, int identifier, DimensionData context) : base(context)
    {
        this.image = image;
        this.identifier = identifier;
    }

    public byte[] ToBytes()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            ByteConverter.WriteInt64(0L, stream);
            ByteConverter.WriteInt64(this.identifier, stream);
            DateTime modified = this.image.Header.PropertiesSummaryInfoWrapper.ModifiedDateTime;
            // Time of day in whole milliseconds, so 06:00 gives 21600000.
            int milliseconds = (int)modified.TimeOfDay.TotalMilliseconds;
            // Removing the time first leaves a whole-day OLE Automation date, and adding 2415019
            // turns that day count into a Julian day number.
            int julianDay = (int)modified.AddMilliseconds(-milliseconds).ToOADate() + 2415019;
            ByteConverter.WriteInteger(stream, julianDay, 4);
            ByteConverter.WriteInteger(stream, milliseconds, 4);
            stream.WriteByte(4);
            ByteConverter.WriteInt64(50L, stream);
            ByteConverter.WriteInt64(0L, stream);
            ByteConverter.WriteInt64(100L, stream);
            ByteConverter.WriteInt64(0L, stream);
            ByteConverter.WriteInt64(512L, stream);
            ByteConverter.WriteInt64(0L, stream);
            ByteConverter.WriteInt64(4294967295L, stream);
            ByteConverter.WriteInt64(0L, stream);
            return stream.ToArray();
        }
    }
}
