/*
 * Pairs two VdcValue objects as a viewport point's first and second coordinates; both references
 * stay null until assigned.
 */
namespace ZenviNor.FileFormats.Cgm.Classes
{
    public class ViewportPoint
    {
        private VdcValue firstPoint;
        private VdcValue secondPoint;

        public VdcValue FirstPoint
        {
            get { return firstPoint; }
            set => firstPoint = value;
        }

        public VdcValue SecondPoint
        {
            get { return secondPoint; }
            set => secondPoint = value;
        }
    }
}
