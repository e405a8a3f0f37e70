/*
 * Holds a pair of unsigned bounds, From and To, which the constructor sets and either property can
 * change later; nothing checks their order.
 */
namespace SelneNo.ImageOptions
{
    public class TimeInterval
    {
        private uint from;
        private uint to;
        public TimeInterval(uint from, uint to)
        {
            From = from;
            To = to;
        }

        public uint From
        {
            get { return from; }
            set { from = value; }
        }

        public uint To
        {
            get { return to; }
            set { to = value; }
        }
    }
}
