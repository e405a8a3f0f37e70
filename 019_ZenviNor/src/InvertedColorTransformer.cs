/// <summary>
/// Turns four-byte pixels into three-byte pixels through the transform returned by
/// CurrentTransform. Each source byte is inverted and scaled as (255 - b) / 255, so 0 becomes 1.0
/// and 255 becomes 0.0. The three results are multiplied by 255 and truncated, and they are written
/// in reverse order when TargetFormat's color model is Bgr. Pixels advance by the component counts
/// of ChannelInfo and TargetFormat, and rows by TargetStride and destStride. The input and output
/// arrays are reused for every pixel.
/// </summary>
internal sealed class InvertedColorTransformer : ColorTransformBase2 {
    // Convert cmyk to rgb
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destOffset, int destStride) {
        double[] input = new double[4];
        double[] output = new double[3];
        int readPtr, writePtr;
        int readPtrStep, writePtrStep;
        int oPos, yPos;

        readPtrStep = ChannelInfo.GetComponentCount();
        writePtrStep = TargetFormat.GetComponentCount();

        yPos = sourceOffset;
        oPos = destOffset;
        bool isInputBgr = TargetFormat.GetColorModel() == ColorType3.Bgr;

        for (int x = 0; x < height; x++)
        {
            readPtr = yPos;
            writePtr = oPos;

            for (int y = 0; y < width; y++)
            {
                input[0] = (255 - source[readPtr]) / 255.0;
                input[1] = (255 - source[readPtr + 1]) / 255.0;
                input[2] = (255 - source[readPtr + 2]) / 255.0;
                input[3] = (255 - source[readPtr + 3]) / 255.0;

                CurrentTransform().Invoke(input, output);

                if (isInputBgr)
                {
                    destination[writePtr] = (byte)(output[2] * 255.0);
                    destination[writePtr + 1] = (byte)(output[1] * 255.0);
                    destination[writePtr + 2] = (byte)(output[0] * 255.0);
                }
                else
                {
                    destination[writePtr] = (byte)(output[0] * 255.0);
                    destination[writePtr + 1] = (byte)(output[1] * 255.0);
                    destination[writePtr + 2] = (byte)(output[2] * 255.0);
                }

                readPtr += readPtrStep;
                writePtr += writePtrStep;
            }

            yPos += TargetStride;
            oPos += destStride;
        }
    }
}
