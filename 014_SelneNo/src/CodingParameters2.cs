/*
 * Holds one set of coding parameters as plain uint fields plus three fixed-size arrays, exposed
 * through properties that pass values straight through with no checks. Reset zeroes every scalar
 * but leaves the arrays and their contents untouched. CreateCopy makes a memberwise clone and then
 * replaces the precinct arrays with fresh copies and the step sizes with the result of
 * TileGeometryHelper.CloneStepSizes, so the copy does not hold the original's precinct array
 * references.
 */
using System;

internal sealed class CodingParameters2 : IValueHolder2 {
    private uint codingStyle;
    private uint numResolutions;
    private uint codeBlocksWidth;
    private uint codeBlocksHeight;
    private uint codeBlockCodingStyle;
    private uint waveletTransformationIdentifier;
    private uint quantizationStyle;
    private uint numGuardBits;
    private uint roiShift;
    private uint levelShift;
    /// <summary>
    /// Allocated with 97 slots at construction; the StepSizes setter can replace it with an array
    /// of any length, including null.
    /// </summary>
    private FloatComponents[] stepSizes = new FloatComponents[97];
    /// <summary>
    /// 33 slots each; the properties expose no setter, so callers change these arrays in place and
    /// only CreateCopy assigns new ones.
    /// </summary>
    private uint[] precinctWidth = new uint[33];
    private uint[] precinctHeight = new uint[33];

    public CodingParameters2()
    {
    }
    public uint CodingStyle {
        get {
            return codingStyle;
        }
        set {
            codingStyle = value;
        }
    }

    public uint NumResolutions {
        get {
            return numResolutions;
        }
        set {
            numResolutions = value;
        }
    }

    public uint CodeBlocksWidth {
        get {
            return codeBlocksWidth;
        }
        set {
            codeBlocksWidth = value;
        }
    }    public uint CodeBlocksHeight {
        get {
            return codeBlocksHeight;
        }
        set {
            codeBlocksHeight = value;
        }
    }

    public uint CodeBlockCodingStyle {
        get {
            return codeBlockCodingStyle;
        }
        set {
            codeBlockCodingStyle = value;
        }
    }

    public uint WavelettTransformationIdentifier {
        get {
            return waveletTransformationIdentifier;
        }
        set {
            waveletTransformationIdentifier = value;
        }
    }

    public uint QuantizationStyle {
        get {
            return quantizationStyle;
        }
        set {
            quantizationStyle = value;
        }
    }

    public FloatComponents[] StepSizes {
        get {
            return stepSizes;
        }
        set {
            // Stores the caller's array reference, so later changes by the caller show through
            // this object.
            stepSizes = value;
        }
    }

    public uint NumGuardBits {
        get {
            return numGuardBits;
        }
        set {
            numGuardBits = value;
        }
    }

    public uint RoiShift {
        get {
            return roiShift;
        }
        set {
            roiShift = value;
        }
    }    public uint[] PrecintWidth
    {
        get
        {
            return precinctWidth;
        }
    }

    public uint[] PrecintHeight
    {
        get
        {
            return precinctHeight;
        }
    }

    public uint LevelShift {
        get {
            return levelShift;
        }
        set {
            levelShift = value;
        }
    }

    /// <summary>
    /// Resets all member variables to default values.
    /// </summary>
    public void Reset() {
        // Step sizes and precinct sizes survive a reset because only the scalars are cleared.
        CodeBlockCodingStyle = 0;
        CodeBlocksHeight = 0;
        CodeBlocksWidth = 0;
        CodingStyle = 0;
        LevelShift = 0;
        NumGuardBits = 0;
        NumResolutions = 0;
        QuantizationStyle = 0;
        RoiShift = 0;
        WavelettTransformationIdentifier = 0;
    }

    /// <summary>
    /// Creates a copy of the current object
    /// </summary>
    public object CreateCopy()
    {
        // MemberwiseClone copies the scalars and the array references, so the shared arrays are
        // swapped out below.
        CodingParameters2 c = (CodingParameters2)this.MemberwiseClone();
        // The copy uses the current lengths, so it matches whatever arrays the original holds,
        // normally 33 each.
        int fi = this.PrecintHeight.Length;
        int fw = this.PrecintWidth.Length;
        c.precinctHeight = new uint[fi];
        c.precinctWidth = new uint[fw];

        Array.Copy(this.PrecintHeight, 0, c.PrecintHeight, 0, fi);
        Array.Copy(this.PrecintWidth, 0, c.PrecintWidth, 0, fw);

        // The step sizes are replaced through the helper rather than left shared with the
        // original.
        c.StepSizes = TileGeometryHelper.CloneStepSizes(this.StepSizes);
        return c;
    }
}
