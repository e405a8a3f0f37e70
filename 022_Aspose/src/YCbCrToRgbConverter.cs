/// <summary>
/// Converts rows of three-byte Y, Cb, Cr pixels to three-byte RGB using integer lookups built once
/// in the constructor. The table holds luma and chroma contributions in 16.16 fixed point.
/// ConvertRow adds the relevant entries for each channel, shifts back to integers and clamps to 0
/// through 255.
/// </summary>
internal sealed class YCbCrToRgbConverter : YCbCrToRgbBase {
    
    protected int[] lookupTable;
    
    /// <summary>
    /// The weights are read only by BuildTables during construction, after these initializers run,
    /// so changing them later does not alter the table.
    /// </summary>
    protected double redWeight = 0.299;
    
    protected double greenWeight = 0.587;
    
    protected double blueWeight = 0.114;
    
    public YCbCrToRgbConverter() {
        this.BuildTables();
    }
    
    private void BuildTables() {
        double crToRed = 2d - 2d * this.redWeight;
        double cbToGreen = this.blueWeight * (2d - 2d * this.blueWeight) / this.greenWeight;
        double crToGreen = this.redWeight * (2d - 2d * this.redWeight) / this.greenWeight;
        double cbToBlue = 2d - 2d * this.blueWeight;
        // Seven 256-entry sections: three luma copies at 0, 256 and 512, then Cr for red at 768,
        // negated Cb and Cr for green at 1024 and 1280, and Cb for blue at 1536. Every chroma
        // entry is centered on 128.
        this.lookupTable = new int[1792];
        for (int index = 0; index < 256; index++) {
            this.lookupTable[index] = 65536 * index;
            this.lookupTable[index + 256] = 65536 * index;
            this.lookupTable[index + 512] = 65536 * index;
            this.lookupTable[index + 768] = ToFixedPoint(crToRed) * (index - 128);
            this.lookupTable[index + 1024] = -ToFixedPoint(cbToGreen) * (index - 128);
            this.lookupTable[index + 1280] = -ToFixedPoint(crToGreen) * (index - 128);
            this.lookupTable[index + 1536] = ToFixedPoint(cbToBlue) * (index - 128);
        }
    }
    
    private static int ToFixedPoint(double value) {
        // Scales by 65536 and rounds, so 2 - 2 * 0.299 = 1.402 becomes 91881.
        return (int)(value * 65536d + 0.5);
    }
    
    protected override void ConvertRow(byte[] source, int sourceOffset, int reserved, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        {
            int sourceIndex;
            int destinationIndex;
            for (int row = 0; row < height; row++) {
                // Source rows advance by the base class's rowStride and destination rows by
                // destinationStride.
                sourceIndex = sourceOffset + this.rowStride * row;
                destinationIndex = destinationOffset + destinationStride * row;
                {
                    int red;
                    int green;
                    int blue;
                    for (int column = 0; column < width; column++) {
                        byte luma = source[sourceIndex++];
                        byte cb = source[sourceIndex++];
                        byte cr = source[sourceIndex++];
                        // Addition binds tighter than the shift, so the whole sum is shifted. With
                        // Y 128 and Cr 255, 8388608 + 91881 * 127 = 20057495, which shifts to 306
                        // and is clamped to 255.
                        red = this.lookupTable[luma] + this.lookupTable[cr + 768] >> 16;
                        green = this.lookupTable[luma + 256] + this.lookupTable[cb + 1024] + this.lookupTable[cr + 1280] >> 16;
                        blue = this.lookupTable[luma + 512] + this.lookupTable[cb + 1536] >> 16;
                        if (red < 0) {
                            red = 0;
                        } else {
                            if (red > 255) {
                                red = 255;
                            }
                        }
                        if (green < 0) {
                            green = 0;
                        } else {
                            if (green > 255) {
                                green = 255;
                            }
                        }
                        if (blue < 0) {
                            blue = 0;
                        } else {
                            if (blue > 255) {
                                blue = 255;
                            }
                        }
                        destination[destinationIndex++] = (byte)red;
                        destination[destinationIndex++] = (byte)green;
                        destination[destinationIndex++] = (byte)blue;
                    }
                }
            }
        }
    }
}
