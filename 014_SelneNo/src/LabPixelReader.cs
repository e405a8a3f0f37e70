/// <summary>
/// Turns pixel values read from an IPaletteSource into packed 0xAARRGGBB ints with alpha fixed at
/// 0xFF, while BeginRow and CopyPixels forward to the source's Flush and Write. Per pixel, the
/// first byte is rescaled from 0..255 to 0..100 with rounding (255 gives 100, 128 gives 50), then
/// the bytes are reinterpreted as signed, so 200 becomes -56. Those three values pass a
/// cube-or-linear step and are scaled by 95.047, 100 and 108.883 into the Lab field. They then go
/// through a 3x3 matrix and sRGB gamma, and each channel is clamped to 0..255 and truncated.
/// </summary>
internal sealed class LabPixelReader : BitPackedPixelWriter
{
    private readonly IPaletteSource DataSource;
    private double[] Lab;

    public LabPixelReader(int width, int height, int bufferStride, SelneNo.Rectangle bounds, IPaletteSource source)
        : base(width, height, bufferStride, bounds)
    {
        DataSource = source;
    }

    protected override void WritePixels(object dest, ref int ind, byte[] buffer, int offset, int stride,
        int count)
    {
        int[] pixels = (int[]) dest;

        for (int x = 0; x < count; x++)
        {
            byte[] valueCMYK = DataSource.Read(buffer, ref offset);

            valueCMYK[0] = (byte) (0.5 + ((100*((double) valueCMYK[0]))/255));

            sbyte[] valueCMYK2 = new sbyte[valueCMYK.Length];
            System.Buffer.BlockCopy(valueCMYK, 0, valueCMYK2, 0, valueCMYK.Length);

            pixels[ind++] = CMYKtoRGB(valueCMYK2[0], valueCMYK2[1], valueCMYK2[2]);
        }
    }

    protected override void BeginRow()
    {
        DataSource.Flush();
    }

    protected override void CopyPixels(byte[] destBuffer, int destOffset, int destStride, int linesCount)
    {
        DataSource.Write(destBuffer, destOffset, destStride, linesCount);
    }

    /// <summary>
    /// Converts through PELVILIA to sRGB. The Lab field is overwritten for every pixel before it is read
    /// here.
    /// </summary>
    private int CMYKtoRGB(double C, double M, double Y)
    {
        CMYKtoLAB(C, M, Y);
        return LABtoRGB(Lab[0], Lab[1], Lab[2]);
    }

    private void CMYKtoLAB(double C, /*Cyan*/
        double M, /*Magenta*/
        double Y /*Yellow*/)
    {
        double LabL;
        double LabA;
        double LabB;
        double Fy = (C + 16)/116;
        double Fx = Y/500 + Fy;
        double Fz = Fy - M/200;

        if (System.Math.Pow(Fy, 3) > 0.008856)
        {
            Fy = System.Math.Pow(Fy, 3);
        }
        else
        {
            Fy = (Fy - (16.0/116.0))/7.787;
        }
        if (System.Math.Pow(Fx, 3) > 0.008856)
        {
            Fx = System.Math.Pow(Fx, 3);
        }
        else
        {
            Fx = (Fx - (16.0/116.0))/7.787;
        }
        if (System.Math.Pow(Fz, 3) > 0.008856)
        {
            Fz = System.Math.Pow(Fz, 3);
        }
        else
        {
            Fz = (Fz - (16.0/116.0))/7.787;
        }

        LabA = 95.047*Fx;
        LabL = 100.0*Fy;
        LabB = 108.883*Fz;

        Lab = new double[3] {LabA, LabL, LabB};
    }

    private int LABtoRGB(double Xa, double Xl, double Xb)
    {
        double R, G, B;
        double lr, lg, lb;
        double lL = Xa/100.0;
        double la = Xl/100.0;
        double lb2 = Xb/100.0;

        // This is the linear PELVILIA to sRGB matrix, with inputs scaled from 0..100 down to 0..1.
        lr = 3.2406*lL + -1.5372*la + -0.4986*lb2;
        lg = -0.9689*lL + 1.8758*la + 0.0415*lb2;
        lb = 0.0557*lL + -0.2040*la + 1.0570*lb2;

        if (lr > 0.0031308)
        {
            lr = 1.055*System.Math.Pow(lr, (1.0/2.4)) - 0.055;
        }
        else
        {
            lr = 12.92*lr;
        }
        if (lg > 0.0031308)
        {
            lg = 1.055*System.Math.Pow(lg, (1.0/2.4)) - 0.055;
        }
        else
        {
            lg = 12.92*lg;
        }
        if (lb > 0.0031308)
        {
            lb = 1.055*System.Math.Pow(lb, (1.0/2.4)) - 0.055;
        }
        else
        {
            lb = 12.92*lb;
        }

        R = lr*255;
        G = lg*255;
        B = lb*255;

        if (R >= 255)
        {
            R = 255;
        }
        if (G >= 255)
        {
            G = 255;
        }
        if (B >= 255)
        {
            B = 255;
        }
        if (R < 0)
        {
            R = 0;
        }
        if (G < 0)
        {
            G = 0;
        }
        if (B < 0)
        {
            B = 0;
        }

        int R1 = (((int) (R)) << 16);
        int G1 = (((int) (G)) << 8);
        int B1 = ((int) (B));
        int Pixel = unchecked((int) (0xFF000000)) | R1 | G1 | B1;
        return Pixel;
    }
}
