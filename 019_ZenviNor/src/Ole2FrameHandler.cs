/*
 * Rasterizes OLE2 frame entities from a CAD drawing. Every path goes through GetValidFrame, which
 * admits only version 2 frames that carry binary data; invalid frames yield null or an empty size
 * instead of geometry. The size and corner calculations transform the frame's two stored corners
 * and measure distances between them, so the result does not depend on which corner is stored
 * first. The private byte helpers locate a compound file by its signature inside the frame data,
 * gather its streams, and read size fields from EMF and WMF style headers.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.ImageOptions;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;
using ZenviNor.FileFormats.GLB.Memory;
using ZenviNor.Primitives;
using System.Collections.Generic;
using System;
using System.Text;

internal sealed class Ole2FrameHandler : EntityRasterizer
{
    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.OLE2FRAME;
    }

    /// <summary>
    /// A frame that fails the version or data check gets no path; every valid frame gets the same
    /// fixed resource string.
    /// </summary>
    protected override string ResolveUnderlayPath(CadEntityBase entity, EldeTix image)
    {
        if (GetValidFrame(entity) == null)
        {
            return null;
        }

        return ResourceStrings2.GetString(-923312081);
    }

    protected override FloatPoint CreateRasterInfo(CadEntityBase entity, Matrix4 transform, CadRenderer renderer, int offsetX, int offsetY, int width, int height)
    {
        CadOle2Frame frame = GetValidFrame(entity);
        if (frame == null)
        {
            return default(FloatPoint);
        }

        return GetFrameSize(frame, transform);
    }

    protected override Point3D ComputeBoundsCorner(CadEntityBase entity, CadRenderer renderer, FloatPoint minPoint, FloatPoint maxPoint, int width, int height, Matrix4 blockTransform, Matrix4 viewTransform, float scaleX, float scaleY)
    {
        CadOle2Frame frame = GetValidFrame(entity);
        if (frame == null)
        {
            return null;
        }

        // The lower bound is taken separately on each axis, so the corner is right even when the
        // stored corners are swapped: upper-left (10, 2) and lower-right (4, 8) give (4, 2).
        double minY = frame.UpperLeftCorner.Y < frame.LowerRightCorner.Y ? frame.UpperLeftCorner.Y : frame.LowerRightCorner.Y;
        var corner = new Point3D(frame.UpperLeftCorner.X < frame.LowerRightCorner.X ? frame.UpperLeftCorner.X : frame.LowerRightCorner.X, minY, 0, 1);

        var size = GetFrameSize(frame, viewTransform);
        var result = EntityRasterizer.ComputeBoundsCorner(new Cad3DPoint(corner.X, corner.Y), size.GetX(), size.GetY(), viewTransform);

        return result;
    }

    protected override System.Collections.Generic.List<Vector3D2> GetBoundaryEdges(CadEntityBase entity)
    {
        return null;
    }

    /// <summary>
    /// Scales the frame size by the zoom, then shrinks both sides by one factor if either side
    /// exceeds the quality limit, which keeps the aspect ratio. Example: 300 by 150 at zoom 10
    /// becomes 3000 by 1500; with the 1000 limit the factor is 1/3, giving 1000 by 500. The results
    /// are truncated to whole pixels.
    /// </summary>
    private static PixelPoint CalculateRasterSize(FloatPoint size, CadRenderer renderer)
    {
        double width = size.GetX() * renderer.GetZoom();
        double height = size.GetY() * renderer.GetZoom();
        double maxSize = GetMaxRasterSize(renderer.GetRasterizationOptions().Quality.Ole);
        if (width > maxSize || height > maxSize)
        {
            double scale = maxSize / System.Math.Max(width, height);
            width *= scale;
            height *= scale;
        }

        return new PixelPoint((int)width, (int)height);
    }

    /// <summary>
    /// High quality allows 4000 pixels, Low allows 500, and any other setting allows 1000.
    /// </summary>
    private static double GetMaxRasterSize(RasterizationQualityValue quality)
    {
        if (quality == RasterizationQualityValue.High)
        {
            return 4000;
        }

        if (quality == RasterizationQualityValue.Low)
        {
            return 500;
        }

        return 1000;
    }

    /// <summary>
    /// Returns four transformed points in this order: upper-left, lower-right, lower-right X with
    /// upper-left Y, then upper-left X with lower-right Y. The first two points are therefore a
    /// diagonal, not adjacent corners. The entity is cast directly, so any other entity type throws
    /// InvalidCastException.
    /// </summary>
    public override System.Collections.Generic.List<Vector3D2> GetPoints(CadEntityBase entity, CadRenderer renderer)
    {
        CadOle2Frame frame = (CadOle2Frame)entity;
        // The renderer transform is combined with Matrix4.Translation(1, -1, 1), the same
        // composition GetFrameSize applies to its transform.
        Matrix4 transform = renderer.GetTransform() * Matrix4.Translation(1, -1, 1);
        System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
        Point3D point, corner = new Point3D(frame.UpperLeftCorner.X, frame.UpperLeftCorner.Y, 0, 1);
        point = corner;
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y));
        point = new Point3D(frame.LowerRightCorner.X, frame.LowerRightCorner.Y, 0, 1);
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y));
        point = new Point3D(frame.LowerRightCorner.X, frame.UpperLeftCorner.Y, 0, 1);
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y));
        point = new Point3D(frame.UpperLeftCorner.X, frame.LowerRightCorner.Y, 0, 1);
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y));
        return points;
    }

    /// <summary>
    /// Uses the same four corners in the same order as GetPoints, but through the block transform
    /// and with Z kept. The third corner takes the upper-left Z and the fourth the lower-right Z,
    /// matching the Y value each one borrows. The four points come back as one array in a
    /// one-element list.
    /// </summary>
    public override System.Collections.Generic.List<Vector3D2[]> GetPoints3D(CadEntityBase entity, CadRenderer renderer)
    {
        CadOle2Frame frame = (CadOle2Frame)entity;
        Matrix4 transform = ViewTransformBuilder.ComputeBlockTransform(renderer);
        System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
        Point3D point = new Point3D(frame.UpperLeftCorner.X, frame.UpperLeftCorner.Y, frame.UpperLeftCorner.Z, 1);
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y, point.Z));
        point = new Point3D(frame.LowerRightCorner.X, frame.LowerRightCorner.Y, frame.LowerRightCorner.Z, 1);
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y, point.Z));
        point = new Point3D(frame.LowerRightCorner.X, frame.UpperLeftCorner.Y, frame.UpperLeftCorner.Z, 1);
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y, point.Z));
        point = new Point3D(frame.UpperLeftCorner.X, frame.LowerRightCorner.Y, frame.LowerRightCorner.Z, 1);
        point.Transform(transform);
        points.Add(new Vector3D2(point.X, point.Y, point.Z));
        return new System.Collections.Generic.List<Vector3D2[]>()
        {
            points.ToArray()
        };
    }

    /// <summary>
    /// Casts without a type check, then rejects frames whose version is not 2 or whose binary data
    /// is missing or has zero length; callers treat null as nothing to draw.
    /// </summary>
    private static CadOle2Frame GetValidFrame(CadEntityBase entity)
    {
        CadOle2Frame frame = (CadOle2Frame)entity;
        if (frame.VersionNumber != 2)
        {
            return null;
        }

        if (frame.BinaryDataLength2 == 0 || frame.BinaryData == null)
        {
            return null;
        }

        return frame;
    }

    /// <summary>
    /// Width is the transformed distance from the upper-left corner to the corner that shares its
    /// Y, and height is the distance to the corner that shares its X. Under a transform that
    /// preserves distances, corners (0, 10) and (4, 0) give 4 by 10, and sides stay positive
    /// however the frame is oriented.
    /// </summary>
    private static FloatPoint GetFrameSize(CadOle2Frame frame, Matrix4 transform)
    {
        FloatPoint size;
        size = new FloatPoint();
        Matrix4 flipped = transform * Matrix4.Translation(1, -1, 1);
        Point3D upperRight, lowerLeft, upperLeft = new Point3D(frame.UpperLeftCorner.X, frame.UpperLeftCorner.Y, 0, 1);
        upperLeft.Transform(flipped);
        upperRight = new Point3D(frame.LowerRightCorner.X, frame.UpperLeftCorner.Y, 0, 1);
        upperRight.Transform(flipped);
        lowerLeft = new Point3D(frame.UpperLeftCorner.X, frame.LowerRightCorner.Y, 0, 1).Copy();
        lowerLeft.Transform(flipped);
        size.SetX((float)Point3D.Distance(upperLeft, upperRight));
        size.SetY((float)Point3D.Distance(upperLeft, lowerLeft));
        return size;
    }

    /// <summary>
    /// Get the data from the OLE blob.
    /// </summary>
    /// <param name="data"> The full data block.</param>
    /// <returns>A byte array of data, or an empty array if no compound file was found.</returns>
    private static byte[] ExtractOleData(byte[] data)
    {
        int index;
        List<OleFile.StreamEntry> streams;
        Dictionary<byte[], string> patterns = new Dictionary<byte[], string>();
        patterns.Add(OleFile.CompoundFile.Signature, ResourceStrings2.GetString(-923312111));

        Dictionary<int, string> matches = FindPatterns(data, patterns);
        if (matches.Count == 0)
        {
            return new byte[] { };
        }

        // The first key of the match dictionary is taken as the start of the compound file, and
        // parsing begins at that offset.
        int start = new List<int>(matches.Keys)[0];
        OleFile oleFile = new OleFile(data, start);
        var root = oleFile.RootDirectory();

        streams = new List<OleFile.StreamEntry>();
        CollectStreams(root, streams);

        int largestIndex = 0;
        ulong largestSize = 0;

        // Picks the largest stream whose name lacks the excluded prefix; ties keep the earlier
        // stream, and if no stream qualifies, index 0 is returned.
        for (index = 0; index < streams.Count; index++)
        {
            if (streams[index].Size() > largestSize && !streams[index].Name().StartsWith(ResourceStrings2.GetString(-923311641), StringComparison.Ordinal))
            {
                largestSize = streams[index].Size();
                largestIndex = index;
            }
        }

        return streams[largestIndex].Data();
    }

    /// <summary>
    /// Recursively parse the directory structure to collect the streams.
    /// </summary>
    /// <param name="dir"> The directory to parse.</param>
    /// <param name="streams"> The list of streams.</param>
    private static void CollectStreams(OleFile.StorageDirectory dir, List<OleFile.StreamEntry> streams)
    {
        // A storage's own streams are added before those of its child storages, depth first, and
        // this sets the tie order used when choosing the largest stream.
        foreach (string streamName in dir.StreamNames())
        {
            streams.Add(dir.OpenStream(streamName));
        }

        foreach (string storageName in dir.StorageNames())
        {
            CollectStreams(dir.OpenStorage(storageName), streams);
        }
    }

    /// <summary>
    /// Search simultaneously for all patterns in the block.
    /// </summary>
    /// <param name="theBlock"> Byte block to search.</param>
    /// <param name="thePatterns"> Patterns to search for.</param>
    /// <returns>Dictionary of indexes with their corresponding pattern.</returns>
    private static Dictionary<int, string> FindPatterns(byte[] theBlock, Dictionary<byte[], string> thePatterns)
    {
        int length = theBlock.Length;
        int count = (theBlock.Length < length ? theBlock.Length : length);
        byte[] block = new byte[count];
        // count always equals the block length, so the search runs on a full copy of the input.
        Array.Copy(theBlock, block, count);

        Dictionary<int, string> result = new Dictionary<int, string>();
        foreach (byte[] pattern in thePatterns.Keys)
        {
            foreach (int position in FindPattern(block, pattern, 0))
            {
                result.Add(position, thePatterns[pattern]);
            }
        }

        return result;
    }

    /// <summary>
    /// Find all occurrences of a byte pattern in a block of bytes.
    /// </summary>
    /// <param name="theBlock">The block of bytes to search.</param>
    /// <param name="thePattern">The pattern to search for.</param>
    /// <param name="start">The zero based index in the block to start searching.</param>
    /// <returns>A list of zero based indexes where the pattern was found in the data.</returns>
    private static List<int> FindPattern(byte[] theBlock, byte[] thePattern, int start)
    {
        List<int> positions = new List<int>();

        // Array.IndexOf jumps to each occurrence of the pattern's first byte, and the loop stops
        // once too few bytes remain for a full match. Restarting at i + 1 finds overlapping
        // matches: pattern AA in AAA gives 0 and 1. An empty pattern throws on thePattern[0].
        for (int i = Array.IndexOf(theBlock, thePattern[0], start); i >= 0 && i <= (theBlock.Length - thePattern.Length); i = Array.IndexOf(theBlock, thePattern[0], (i + 1)))
        {
            byte[] candidate = new byte[thePattern.Length];
            Buffer.BlockCopy(theBlock, i, candidate, 0, thePattern.Length);

            if (AreEqual(candidate, thePattern))
            {
                positions.Add(i);
            }
        }

        return positions;
    }

    /// <summary>
    /// Compare 2 byte arrays to see if they are the same.
    /// </summary>
    /// <param name="first">byte array A.</param>
    /// <param name="second">byte array B.</param>
    /// <returns>Returns a boolean value, true for a match, false for a mismatch.</returns>
    private static bool AreEqual(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }

        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    private static int[] ReadEmfHeader(byte[] data, int offset)
    {
        // Reads two single bytes, then a 32-bit size at offset + 2 in the machine's byte order; a
        // size larger than the array returns null.
        char symbol = (char)data[offset];
        string firstSymbol = symbol.ToString();
        int next = offset + 1;
        offset = next;
        symbol = (char)data[offset];
        symbol.ToString();
        offset++;
        uint size = BitConverter.ToUInt32(data, offset);
        offset += 4;
        if (size > data.Length)
        {
            return null;
        }

        // Twelve bytes are skipped, which puts the height value at offset + 18 and the width at
        // offset + 22. If either is zero the method returns null; otherwise it returns size,
        // height and width.
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt32(data, offset);
        offset += 4;
        BitConverter.ToUInt32(data, offset);
        offset += 4;
        uint height = BitConverter.ToUInt32(data, offset);
        offset += 4;
        uint width = BitConverter.ToUInt32(data, offset);
        if (!(height != 0 && width != 0))
        {
            return null;
        }

        return new int[] { (int)size, (int)height, (int)width };
    }

    private static int GetWmfHeaderSize(byte[] data, int offset)
    {
        // The header length counts the 4 skipped bytes, six 16-bit values, one 32-bit value and
        // one 16-bit value: 22 bytes.
        int start = offset;
        offset += 4;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt32(data, offset);
        offset += 4;
        BitConverter.ToUInt16(data, offset);
        offset += 2;

        int headerLength = offset - start;

        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        // recordSize sits at start + 28, and the total is twice recordSize plus 22, so a
        // recordSize of 100 gives 222. The discarded reads still throw if the array is too short.
        uint recordSize = BitConverter.ToUInt32(data, offset);
        offset += 4;
        BitConverter.ToUInt16(data, offset);
        offset += 2;
        BitConverter.ToUInt32(data, offset);
        offset += 4;
        BitConverter.ToUInt16(data, offset);

        uint total = 2 * recordSize + (uint)headerLength;
        return (int)total;
    }

    private static int ReadOleBlockLength(byte[] data, int offset)
    {
        // Returns the 32-bit value at offset + 8 as an int; values above int.MaxValue wrap to
        // negative in an unchecked context.
        offset += 4;
        BitConverter.ToUInt32(data, offset);
        offset += 4;
        return (int)BitConverter.ToUInt32(data, offset);
    }
}
