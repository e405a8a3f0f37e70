/// <summary>
/// Conversion defaults.
/// </summary>
internal sealed class ConversionDefaults
{
    #region Members

    private static int blockSize;
    private static bool _useShortHash;
    private static bool _useCaseShifter;
    private static int _blockIndex;

    #endregion

    #region Static constructor

    /// <summary>
    /// Static state starts from the same values that Reset restores.
    /// </summary>
    static ConversionDefaults()
    {
        Reset();
    }

    #endregion

    /// <summary>
    /// Restores block size 48, short-hash on and index 0. The case-shifter flag behind Verbose is
    /// not touched.
    /// </summary>
    internal static void Reset()
    {
        blockSize = 48;
        _useShortHash = true;
        _blockIndex = 0;
    }

    /// <summary>
    /// Returns 256 only when Quality is 128 and Enabled is false. Every other combination,
    /// including the defaults of 48 and true, gives 4096.
    /// </summary>
    internal static int GetBufferSize()
    {
        return (blockSize == 128 && !_useShortHash) ? 256 : 4096;
    }

    #region Properties

    internal static int Counter
    {
        get { return ConversionDefaults._blockIndex; }
    }

    internal static void ResetCounter(int value)
    {
        ConversionDefaults._blockIndex = 0;
    }

    /// <summary>
    /// Quality, Enabled and Verbose are static, so setting one changes the value seen by every
    /// caller in the process.
    /// </summary>
    internal static int Quality
    {
        get { return ConversionDefaults.blockSize; }
        set { ConversionDefaults.blockSize = value; }
    }

    internal static bool Enabled
    {
        get { return ConversionDefaults._useShortHash; }
        set { ConversionDefaults._useShortHash = value; }
    }

    internal static bool Verbose
    {
        get { return ConversionDefaults._useCaseShifter; }
        set { ConversionDefaults._useCaseShifter = value; }
    }

    #endregion
}
