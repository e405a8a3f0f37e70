/*
 * Serializes a RegionBounds as a rectangle, then an Int32 point count, then the points; Write
 * emits them in the same order that Read consumes them.
 */
using System.IO;

internal sealed class DrmSerializer : RecordSerializer4 {
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables) {
        RegionBounds region;
        region = new RegionBounds(image);
        region.SetBounds(RectangleIO.ReadRect(reader));
        {
            int count = reader.ReadInt32();
            Stream input = reader.BaseStream;
            // A negative count throws, and so does, on seekable streams, a count above the bytes
            // left; both checks run before any point is read.
            if (count < 0 || (input.CanSeek && count > input.Length - input.Position)) {
                throw new InvalidDataException();
            }
            region.SetPoints(PointIO.ReadPoints(count, reader));
        }
        // The caller's image reference is replaced by the newly built region.
        image = region;
        return true;
    }

    public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources) {
        RegionBounds region;
        region = image as RegionBounds;
        RectangleIO.WriteRect(writer, region.GetBounds());
        writer.Write(region.GetPoints().Length);
        PointIO.WritePoints(writer, region.GetPoints());
    }
}
