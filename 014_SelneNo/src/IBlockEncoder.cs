/*
 * Encodes an int array into a byte array, given two further int arguments.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageLoadOptions;
using SelneNo.ImageOptions;
using SelneNo.Sources;

[TagAttribute]
internal interface IBlockEncoder
{
    byte[] Encode(
        int[] p0,
        int p1,
        int p2);
}
