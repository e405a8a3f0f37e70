internal sealed class PaletteToRgbaConverter : PaletteConverter
{
    protected override void ConvertPixels(byte[] data, int dataOffset, int size, int width, int height, byte[] dataRes, int resOffset, int resStride)
    {
        int offset = 0;
        int i;
        byte[] indexes;
        int index;
        byte green, blue;
        // Every channel lookup is offset from the table's start, so each result is clamped through
        // the range table.
        int rangeStart = RangeTable.GetOffset();
        indexes = RangeTable.GetData();
        var redLut = PaletteConverter.CrToRed;
        var greenLut = PaletteConverter.CbToGreen;
        var greenCrLut = PaletteConverter.CrToGreen;
        var blueLut = PaletteConverter.CbToBlue;

        // Walks width pixels of each of height rows, three bytes at a time. Each input row starts
        // at dataOffset plus its row index times Stride, each output row at resOffset plus its row
        // index times resStride.
        for (int row = 0; row < height; row++)
        {
            i = dataOffset + Stride * row;
            offset = resOffset + row * resStride;
            for (int column = 0; column < width; column++, i += 3)
            {
                byte red = data[i];
                green = data[i + 1];
                blue = data[i + 2];

                index = rangeStart + red;
                byte redValue = indexes[index + redLut[blue]];
                // The two green contributions are summed before the shift by 16, because + binds
                // tighter than >>.
                byte greenValue = indexes[index + (greenLut[green] + greenCrLut[blue] >> 16)];
                byte blueValue = indexes[index + blueLut[green]];
                // The output is written in blue, green, red order.
                dataRes[offset++] = blueValue;
                dataRes[offset++] = greenValue;
                dataRes[offset++] = redValue;
            }
        }
    }
}
