/*
 * Holds one VDC value in integer and real form; the two fields are set separately and start at 0.
 */
namespace ZenviNor.FileFormats.Cgm.Classes
{
    public class VdcValue
    {
        private int valueInt;
        private double valueReal;

        public int ValueInt
        {
            get { return valueInt; }
            set => valueInt = value;
        }

        public double ValueReal
        {
            get { return valueReal; }
            set => valueReal = value;
        }
    }
}
