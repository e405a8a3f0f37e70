/*
 * Writes one value from the image record, then hands its inner image data to ImageDataSerializer.
 */
using System.IO;

internal sealed class ImageDataWriter2 : ComponentSerializer {
    public ImageDataWriter2() {
    }
    internal override void WriteImage(RecordBase d, BinaryWriter v) {
        ImageData2 image = (ImageData2)d;
        v.Write(image.lts());
        new ImageDataSerializer().WriteImage(image.d(), v);
    }
}
