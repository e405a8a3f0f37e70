/*
 * Holds a compressor's settings as a mutable struct. The constructor sets defaults and then
 * changes a few fields for the chosen preset. Validate checks ranges separately and throws a
 * CompressorException carrying the offending value for the first field out of range. The
 * constructor does not call Validate, so it has to be called after any fields are changed.
 */
using SelneNo.CoreExceptions;

internal struct EncoderOptions2
{
    public bool IsEnabled;
    public int Passes;
    public int Quality;
    public bool OptimizeHuffman;
    public bool Progressive;
    public int PredictorMode;
    public int Sharpness;
    public bool UseMedian;
    public CompressionMode Mode;
    public bool UseAlternate;
    public bool Dither;
    public int Level;
    public int Threshold;
    /// <summary>
    /// The constructor allocates four zeros; because this is an array in a struct, copies of the
    /// struct share the same array.
    /// </summary>
    public int[] Weights;
    public int Noise;
    public int Channel;
    public int Window;
    public int Flags;
    /// <summary>
    /// Defaults to 80; Validate accepts 0 through 100.
    /// </summary>
    public float Scale;
    public int Stages;
    public bool Reversible;
    public int Strength;
    public float Tolerance;
    public int Offset;
    public bool Verbose;

    public EncoderOptions2(FillMode3 preset)
    {
        IsEnabled = true;
        Passes = 1;
        Quality = 100;
        OptimizeHuffman = false;
        Progressive = false;
        PredictorMode = 0;
        Sharpness = 60;
        UseMedian = true;
        Mode = CompressionMode.Default;
        UseAlternate = false;
        Dither = false;
        Level = 4;
        Threshold = 100;
        Weights = new int[4];
        Noise = 0;
        Channel = 0;
        Window = 1;
        Flags = 0;
        Scale = 80f;
        Stages = 4;
        Reversible = false;
        Strength = 50;
        Tolerance = 0f;
        Offset = 0;
        Verbose = false;

        // Presets not handled in the switch keep every default unchanged.
        switch (preset)
        {
            case FillMode3.Picture:
                Strength = 80;
                PredictorMode = 4;
                Sharpness = 35;
                // Clears the bit of value 2; Flags starts at 0 here, so it stays 0.
                Flags &= ~2;
                break;
            case FillMode3.Photo:
                Strength = 80;
                PredictorMode = 3;
                Sharpness = 30;
                // Photo sets that bit, so Flags becomes 2, inside Validate's 0..7 range.
                Flags |= 2;
                break;
            case FillMode3.Drawing:
                Strength = 25;
                PredictorMode = 6;
                Sharpness = 10;
                break;
            case FillMode3.Icon:
                Strength = 0;
                Sharpness = 0;
                Flags &= ~2;
                break;
            case FillMode3.Text:
                Strength = 0;
                Sharpness = 0;
                Flags &= ~2;
                // Text alone cuts Stages from 4 to 2, still within the 1..4 range Validate allows.
                Stages = 2;
                break;
        }
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, so one call reports one problem.
    /// A struct made with default(EncoderOptions2) instead of this constructor has all zeros:
    /// Scale, Offset, Tolerance and Level pass, and Stages 0 is the first to throw.
    /// </summary>
    public void Validate()
    {
        if (Scale < 0f || Scale > 100f)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522766976), Scale));
        }

        if (Offset < 0)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522767670), Offset));
        }

        // Tolerance has only a lower bound.
        if (Tolerance < 0f)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522767866), Tolerance));
        }

        if (Level < 0 || Level > 6)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522767790), Level));
        }

        if (Stages < 1 || Stages > 4)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522767443), Stages));
        }

        if (Strength < 0 || Strength > 100)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522767366), Strength));
        }

        if (Sharpness < 0 || Sharpness > 100)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522767536), Sharpness));
        }

        if (PredictorMode < 0 || PredictorMode > 7)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522766191), PredictorMode));
        }

        if (Window < 1 || Window > 10)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522766107), Window));
        }

        if (Flags < 0 || Flags > 7)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522766285), Flags));
        }

        if (Channel < 0 || Channel > 3)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522765951), Channel));
        }

        if (Noise < 0 || Noise > 100)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522765868), Noise));
        }

        // Passes has only a lower bound, so zero passes is accepted.
        if (Passes < 0)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522766043), Passes));
        }

        if (Quality < 0 || Quality > 100)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522765963), Quality));
        }

        if (Threshold < 0 || Threshold > 100)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522766628), Threshold));
        }

        // Mode is checked through its underlying integer, rejecting 4 and above.
        if ((int)Mode >= 4)
        {
            throw new CompressorException(string.Format(StringTable.GetString(1522766801), Mode));
        }
    }
}
