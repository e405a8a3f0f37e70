using System.Runtime.InteropServices;

namespace ZenviNor
{
    /// <summary>
    /// Represents main logic for image vectorization
    /// </summary>
    [ComVisible(false)]
    public enum VectorizationMethod
    {
        /// <summary>
        /// Default vectorization option (uses Threshold by gray and saturation)
        /// </summary>
        Auto,
        /// <summary>
        /// This option works only with monochrome bitmap. Not supported yet.
        /// </summary>
        ByThreshold,
        /// <summary>
        /// Vectorization threshold will be selected automatically using gray and saturation channels in optimal sense.
        /// </summary>
        ByGrayMaxSaturationThreshold,
        /// <summary>
        /// Vectorization threshold will be selected automatically using max value in BLACK sense - for example - [0,0,0]*0.8 if BlackMaxValue == 80
        /// This could be quite useful for CAD drawings, CAD layouts, libreoffice drawings.
        /// </summary>
        ByBlackMaxValueThreshold,

        /// <summary>
        /// Vectorization threshold will be selected automatically using min value in WHITE sense - for example - [255,255,255]*0.8 if WhiteMinValue == 80
        /// This could be quite useful for CAD drawings, CAD layouts, libreoffice drawings.
        /// </summary>
        ByWhiteMinValueThreshold
    }
}
