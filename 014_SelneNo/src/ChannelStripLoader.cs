/*
 * Keeps bytes 0 and 1 of every four-byte group, so a 12-byte input yields bytes 0,1,4,5,8,9. This
 * half-length array goes to the base Process.
 */
using SelneNo;

internal sealed class ChannelStripLoader : DicomPixelLoader2
{
    public override void Process(Rectangle lineBounds, byte[] indexedData, Point point, Point point2, LoadOptions loadOptions)
    {
        byte[] inputIndico = new byte[indexedData.Length / 2];
        for (int i = 0, j = 0; i < indexedData.Length; i = i + 4)
        {
            inputIndico[j++] =  indexedData[i];
            inputIndico[j++] =  indexedData[i + 1];
        }

        base.Process(lineBounds, inputIndico, point, point2, loadOptions);
    }

}
