/*
 * Exposes one gradient transparency stop: opacity, location and midpoint location pass straight
 * through to the wrapped TransparencyStop. Setting a property changes that stop object itself, and
 * the point keeps no copy of the values.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    public class GradientTransparencyPoint
    {
        #region Fields

        /// <summary>
        /// Supplied by the constructor and never replaced, so each point stays bound to a single
        /// stop.
        /// </summary>
        private TransparencyStop _transparencyStop;

        #endregion

        #region Constructors & Destructors

        internal GradientTransparencyPoint(TransparencyStop transparencyStop)
        {
            _transparencyStop = transparencyStop;
        }

        #endregion

        #region Properties

        public double Opacity
        {
            get { return _transparencyStop.GetOpacity(); }
            set { _transparencyStop.SetOpacity(value); }
        }

        public int Location
        {
            get { return _transparencyStop.GetLocation(); }
            set { _transparencyStop.SetLocation(value); }
        }

        public int MedianPointLocation
        {
            get { return _transparencyStop.GetMidpointLocation(); }
            set { _transparencyStop.SetMidpointLocation(value); }
        }

        #endregion
    }
}
