/*
 * Turns each path resource of a TIFF frame into a BinaryBlock, keeping the frame's order.
 * PathResourceConverter first turns each PathResource into a NamedResource. That resource's data,
 * id and name then become the block's data, flags and label.
 */
using System;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.PathResources;

internal static class PathConverter
{
    public static BinaryRecord[] ConvertPaths(TiffFrame frame)
    {
        if (frame == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522905623));
        }

        // A frame with no path resources gives an empty array.
        var result = new BinaryRecord[frame.PathResources.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = ConvertPathResource(frame.PathResources[i]);
        }

        return result;
    }

    private static BinaryRecord ConvertPathResource(PathResource pathResource)
    {
        return ConvertPathResource(PathResourceConverter.ToBlock(pathResource));
    }

    private static BinaryRecord ConvertPathResource(NamedResource pathResource)
    {
        BinaryBlock block = new BinaryBlock(pathResource.GetData());
        block.SetFlags(pathResource.GetId());
        block.SetLabel(pathResource.GetName());
        return block;
    }
}
