/*
 * Exposes one gradient color stop: color, location and midpoint location are read and written
 * straight through the wrapped ColorStopData. The point keeps no state of its own, so every edit
 * lands on the stop object it wraps.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    public class GradientColorPoint
    {
        #region Fields

        private ColorStopData _colorStop;

        #endregion

        #region Constructors & Destructors

        internal GradientColorPoint(ColorStopData colorStop)
        {
            _colorStop = colorStop;
        }

        #endregion

        #region Properties

        public Color Color
        {
            get { return _colorStop.GetColor(); }
            set { _colorStop.SetColor(value); }
        }

        public int Location
        {
            get { return _colorStop.GetLocation(); }
            set { _colorStop.SetLocation(value); }
        }

        public int MedianPointLocation
        {
            get { return _colorStop.GetMidpointLocation(); }
            set { _colorStop.SetMidpointLocation(value); }
        }

        #endregion
    }
}
