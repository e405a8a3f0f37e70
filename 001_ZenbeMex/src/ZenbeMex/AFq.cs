/*
 * Abstract sFq base whose loops fold sFqiFF and sFqiFB calls over the bits of an integer taken
 * from sFqiFc(), reading the bits from high to low.
 */
namespace ZenbeMex
{
    internal abstract class AFq : sFq
    {
        protected AFq()
        {
        }

        public virtual sFq AFqiFd()
        {
            int e = sFqiFc();
            // Only odd sFqiFc() values pass, and k = (e + 1) >> 1, so e = 5 gives k = 3.
            if ((e & 1) == 0)
                throw new System.InvalidOperationException(YFP.O(-744818872));

            int k = (e + 1) >> 1, vlz = 31 - xFD.t(k), m = 1;
            sFq p = this;
            // Each pass combines p with itself. vlz then drops by one and m becomes k >> vlz, so
            // m's low bit is bit vlz of k, and a set bit adds one more step with this.
            while (vlz > 0)
            {
                p = p.sFqiFF(m << 1).sFqiFB(p);
                m = k >> --vlz;
                if ((m & 1) != 0)
                {
                    p = p.sFqiFF(2).sFqiFB(this);
                }
            }
            return p;
        }

        public virtual bool AFqiFv()
        {
            return false;
        }

        public virtual int AFqiFc()
        {
            int e = sFqiFc(), vd = 31 - xFD.t(e), i = 1;
            sFq p = this;
            while (vd > 0)
            {
                p = p.sFqiFF(i).sFqiFB(p);
                i = e >> --vd;
                if ((i & 1) != 0)
                    p = p.sFqiFe().sFqiFB(this);
            }
            // sFqiFT() gives 0 and sFqiFM() gives 1; any other result throws.
            if (p.sFqiFT())
                return 0;
            if (p.sFqiFM())
                return 1;
            throw new System.InvalidOperationException(YFP.O(-744818928));
        }
    }
}
