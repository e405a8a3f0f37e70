/*
 * xCc is a KCf built from an xCf owner and an index. It creates kCc objects and returns kCf.IfiFx
 * and 2. It rejects the base TCfiFg match whenever either side's y() is below 2.
 */
namespace ZenbeMex
{
    internal sealed class xCc : KCf
    {
        public xCc(xCf owner, int index) : base(owner, index)
        {
        }

        internal override UCf TCfiFu()
        {
            return new kCc();
        }

        internal override bool TCfiFg(TCf other)
        {
            if (this.y() < 2 || other.y() < 2)
            {
                return false;
            }
            return base.TCfiFg(other);
        }

        internal override kCf TCfiFx()
        {
            return kCf.IfiFx;
        }

        protected override int TCfiFr()
        {
            return 2;
        }
    }
}
