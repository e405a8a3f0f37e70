/*
 * Holds the settings of a drop shadow layer effect created from a descriptor structure. The base
 * constructor receives the descriptor tagged as a drop shadow, and InitializeParams runs only
 * after the base constructor returns.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

/// <summary>
/// Represents drop shadow effect.
/// </summary>
internal sealed partial class DropShadowEffect2 : LayerEffectBase
{
    #region Constructors

    public DropShadowEffect2(DescriptorStructure data) : base(data, LayerEffectsTypes.DropShadow)
    {
        InitializeParams();
    }
    #endregion

    #region Private members
    private BlendMode shadowBlendMode;
    private Color shadowColor;
    private Color fontColor;
    private byte shadowOpacity;
    private int angleCompensation;
    private bool antialiasCompensation;
    private int distanceCompensation;
    private int spreadCompensation;
    private int sizeCompensation;
    private bool isAlphaCompensation;
    private int globalLight;
    private bool isUseGlobalLight;
    private bool noiseCompensation;
    /// <summary>
    /// Starts as 256 zero bytes, one slot for each 8-bit value.
    /// </summary>
    private byte[] curveCompensation = new byte[256];
    /// <summary>
    /// The pattern and knock-out flags start true, and every other flag starts false.
    /// </summary>
    private bool isPatternCompensation = true;
    private bool knockOutCompensation = true;
    #endregion

    /// <summary>
    /// The first three rows each sum to 0, and the last row sums to 1.
    /// </summary>
    internal static readonly double[,] CubicWeights = new double[,]
    {
        { -0.5, 1.5, -1.5, 0.5 },
        { 1.0, -2.5, 2.0, -0.5 },
        { -0.5, 0.0, 0.5, 0.0 },
        { 0.0, 1.0, 0.0, 0.0 }
    };
}
