/// <summary>
/// Holds a compressor's settings as public fields. The constructor first gives every field a
/// default, then overrides a few fields for five ColorModel values. Nothing is checked at
/// construction: Validate must be called to enforce the ranges. It throws a CompressorException for
/// the first field out of range, so at most one problem is reported per call.
/// </summary>
internal struct CompressorOptions
{
    public bool Enabled;
    public int Smoothing;
    public int Brightness;
    public bool Interlaced;
    public bool Grayscale;
    public int BlockSize;
    public int Quality;
    public bool Optimize;
    public ImageContentType ChromaMode;
    public bool Lossless;
    public bool Dithering;
    public int PredictorType;
    public int Contrast;
    /// <summary>
    /// Arrays are reference types, so copies of this struct share one QuantTables array, and a
    /// change made through one copy shows in all of them.
    /// </summary>
    public int[] QuantTables;
    public int Tolerance;
    public int Level;
    public int Passes;
    public int Flags;
    public float Threshold;
    public int Components;
    public bool Adaptive;
    public int Sharpness;
    public float Gamma;
    public int Rows;
    public bool Verbose;

    /// <summary>
    /// The numeric defaults and every preset below stay inside the ranges Validate checks; for
    /// example, the fine fax preset sets Flags to 0 | 2 = 2, which is within 0 to 7.
    /// </summary>
    public CompressorOptions(ColorModel mode)
    {
        this.Enabled = true;
        this.Smoothing = 1;
        this.Brightness = 100;
        this.Interlaced = false;
        this.Grayscale = false;
        this.BlockSize = 0;
        this.Quality = 60;
        this.Optimize = true;
        this.ChromaMode = ImageContentType.Default;
        this.Lossless = false;
        this.Dithering = false;
        this.PredictorType = 4;
        this.Contrast = 100;
        this.QuantTables = new int[4];
        this.Tolerance = 0;
        this.Level = 0;
        this.Passes = 1;
        this.Flags = 0;
        this.Threshold = 80f;
        this.Components = 4;
        this.Adaptive = false;
        this.Sharpness = 50;
        this.Gamma = 0f;
        this.Rows = 0;
        this.Verbose = false;

        // Modes not listed here keep all the defaults, including Quality 60 and Sharpness 50.
        switch (mode)
        {
            case ColorModel.CBW_FAX:
                this.Sharpness = 80;
                this.BlockSize = 4;
                this.Quality = 35;
                // Clears the bit with value 2 and keeps any other flag bits.
                this.Flags &= ~2;
                break;
            case ColorModel.CBW_FINE_FAX:
                this.Sharpness = 80;
                this.BlockSize = 3;
                this.Quality = 30;
                this.Flags |= 2;
                break;
            case ColorModel.GRAYSCALE16:
                this.Sharpness = 25;
                this.BlockSize = 6;
                this.Quality = 10;
                break;
            case ColorModel.CMYK8:
                this.Sharpness = 0;
                this.Quality = 0;
                this.Flags &= ~2;
                break;
            case ColorModel.YCBCR16:
                this.Sharpness = 0;
                this.Quality = 0;
                this.Flags &= ~2;
                // YCBCR16 is the only preset that lowers Components, from 4 to 2.
                this.Components = 2;
                break;
        }
    }

    public void Validate()
    {
        if (this.Threshold < 0.0 || this.Threshold > 100.0)
        {
            // The message comes from a decoded format string and is formatted with the rejected
            // value.
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312918652), this.Threshold));
        }

        // Rows and Gamma have only a lower bound, and 0 is accepted.
        if (this.Rows < 0)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919502), this.Rows));
        }

        if (this.Gamma < 0)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919426), this.Gamma));
        }

        // Bounds are inclusive here and below, so PredictorType 0 and 6 both pass while 7 throws.
        if (this.PredictorType < 0 || this.PredictorType > 6)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919382), this.PredictorType));
        }

        if (this.Components < 1 || this.Components > 4)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919341), this.Components));
        }

        if (this.Sharpness < 0 || this.Sharpness > 100)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919294), this.Sharpness));
        }

        if (this.Quality < 0 || this.Quality > 100)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919116), this.Quality));
        }

        if (this.BlockSize < 0 || this.BlockSize > 7)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919065), this.BlockSize));
        }

        // Passes must be 1 to 10. A default(CompressorOptions), which skips the constructor, has
        // Passes 0 and fails here.
        if (this.Passes < 1 || this.Passes > 10)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312920037), this.Passes));
        }

        if (this.Flags < 0 || this.Flags > 7)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919995), this.Flags));
        }

        if (this.Level < 0 || this.Level > 3)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919817), this.Level));
        }

        if (this.Tolerance < 0 || this.Tolerance > 100)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919768), this.Tolerance));
        }

        // Smoothing, like Rows, has no upper bound.
        if (this.Smoothing < 0)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919717), this.Smoothing));
        }

        if (this.Brightness < 0 || this.Brightness > 100)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312919669), this.Brightness));
        }

        if (this.Contrast < 0 || this.Contrast > 100)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312920512), this.Contrast));
        }

        // The enum is checked by its integer value: any member numbered 4 or above is rejected.
        if ((int)this.ChromaMode >= 4)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringDecoder.DecodeString(312920495), this.ChromaMode));
        }
    }
}
