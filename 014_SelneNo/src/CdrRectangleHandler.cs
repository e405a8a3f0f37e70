/*
 * Reads a rectangle's width, height, four corner radii, corner type and scale from a chunk stream,
 * and picks the field layout from the loader's version. Any field that a version does not store
 * keeps the default set before the version branch.
 */
using SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Reads the properties of a rectangle object.
/// </summary>
internal sealed class CdrRectangleHandler : CdrObjectReader
{
    /// <summary>
    /// Reads the rectangle properties into the CdrObject.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="loader">The loader.</param>
    /// <param name="cdrObject">The CdrObject to work with properties</param>
    /// <param name="level">The level of the object.</param>
    protected override void ReadObjectBody(
        ChunkStreamReader reader,
        CdrImageLoader loader,
        CdrObject cdrObject,
        int level)
    {
        // Any other object type returns without reading, so the stream position does not move.
        if (!(cdrObject is CdrRectangle rectangle))
        {
            return;
        }

        rectangle.Width = reader.ReadLength(loader.Version, loader.Precision);
        rectangle.Height = reader.ReadLength(loader.Version, loader.Precision);

        // Initialize
        rectangle.Radius3 = 0;
        rectangle.Radius2 = 0;
        rectangle.Radius1 = 0;
        rectangle.Radius0 = 0;

        // These defaults stay in place for versions below 1500, which store neither a corner type
        // nor a scale.
        rectangle.CornerType = 0;
        rectangle.ScaleX = 1;
        rectangle.ScaleY = 1;

        if (loader.Version < 1500)
        {
            rectangle.Radius3 = reader.ReadLength(loader.Version, loader.Precision);
            // Before version 900 only one radius is stored, and it is copied to all four corners.
            // From version 900 each corner has its own length, read in the order 3, 2, 1, 0.
            rectangle.Radius2 = loader.Version < 900 ? rectangle.Radius3 : reader.ReadLength(loader.Version, loader.Precision);
            rectangle.Radius1 = loader.Version < 900 ? rectangle.Radius3 : reader.ReadLength(loader.Version, loader.Precision);
            rectangle.Radius0 = loader.Version < 900 ? rectangle.Radius3 : reader.ReadLength(loader.Version, loader.Precision);
        }
        else
        {
            double value = reader.ReadDouble();
            // A stored scale of 0 keeps the default of 1.
            if (value != 0)
            {
                rectangle.ScaleX = value;
            }

            value = reader.ReadDouble();
            if (value != 0)
            {
                rectangle.ScaleY = value;
            }

            byte type = reader.ReadByteValue();
            // Seven bytes follow the type byte before the first radius field.
            reader.GetStream().Seek(7, System.IO.SeekOrigin.Current);

            // Type 0 stores each radius as a coefficient of the rectangle's size. Other types
            // store absolute lengths.
            if (type == 0)
            {
                // Corner roundness coefficient
                rectangle.Radius3 = reader.ReadDouble();
                rectangle.CornerType = reader.ReadByteValue();
                // Each radius value is followed by 16 bytes. After the first one, those 16 bytes
                // are the corner type byte plus 15 skipped bytes.
                reader.GetStream().Seek(15, System.IO.SeekOrigin.Current);
                rectangle.Radius2 = reader.ReadDouble();
                reader.GetStream().Seek(16, System.IO.SeekOrigin.Current);
                rectangle.Radius1 = reader.ReadDouble();
                reader.GetStream().Seek(16, System.IO.SeekOrigin.Current);
                rectangle.Radius0 = reader.ReadDouble();

                double widthdiv2 = System.Math.Abs(rectangle.Width * rectangle.ScaleX / 2);
                double heightdiv2 = System.Math.Abs(rectangle.Height * rectangle.ScaleY / 2);

                // Each coefficient is multiplied by the smaller scaled half side. For example, a
                // 100 by 40 rectangle at scale 1 has halves of 50 and 20, so a coefficient of 0.5
                // becomes a radius of 10.
                rectangle.Radius3 *= widthdiv2 < heightdiv2 ? widthdiv2 : heightdiv2;
                rectangle.Radius2 *= widthdiv2 < heightdiv2 ? widthdiv2 : heightdiv2;
                rectangle.Radius1 *= widthdiv2 < heightdiv2 ? widthdiv2 : heightdiv2;
                rectangle.Radius0 *= widthdiv2 < heightdiv2 ? widthdiv2 : heightdiv2;
            }
            else
            {
                // This uses the same byte layout as the type 0 branch, but each radius is a
                // version-dependent length and is used without scaling.
                rectangle.Radius3 = reader.ReadLength(loader.Version, loader.Precision);
                rectangle.CornerType = reader.ReadByteValue();
                reader.GetStream().Seek(15, System.IO.SeekOrigin.Current);
                rectangle.Radius2 = reader.ReadLength(loader.Version, loader.Precision);
                reader.GetStream().Seek(16, System.IO.SeekOrigin.Current);
                rectangle.Radius1 = reader.ReadLength(loader.Version, loader.Precision);
                reader.GetStream().Seek(16, System.IO.SeekOrigin.Current);
                rectangle.Radius0 = reader.ReadLength(loader.Version, loader.Precision);
            }
        }
    }
}
