/// <summary>
/// Two nested implementations of a four-operation contract. Each passes two fixed integers to the
/// private constructor, which only nested types can call. Variant d routes both two-byte setup
/// calls to one VF7 instance and both data calls to one 16-byte block loop. Variant v keeps two pFc
/// instances, sized 128 and 256, sending the c and n calls to the first and the t and B calls to
/// the second.
/// </summary>
internal abstract class pF8
{
    public readonly int eaa;
    public readonly int eab;
    internal abstract void pF8iFc(byte[] d, ushort v);
    internal abstract void pF8iFt(byte[] d, ushort v);
    internal abstract void pF8iFn(byte[] d, int v, int c);
    internal abstract void pF8iFB(byte[] d, int v, int c);
    internal sealed class d : pF8
    {
        private VF7 eac;
        public d()
            : base(64, 64)
        {
            eac = new VF7(NFf.d());
        }
        private void v(byte[] d, int v, int c)
        {
            byte[] array = new byte[c];
            for (int i = 0; i < c; i += 16)
            {
                eac.XFhiFt(array, i, d, i + v);
            }
        }
        /// <summary>
        /// Builds a 12-byte array holding v in bytes 0 and 1, low byte first, with the rest zero,
        /// and passes it together with the first 32 bytes of d to the VF7 instance.
        /// </summary>
        private void c(byte[] d, ushort v)
        {
            byte[] array = new byte[12];
            array[0] = (byte)v;
            array[1] = (byte)(v >> 8);
            pF5 parameters = new pF5(new gFZ(d, 0, 32), array);
            eac.XFhiFv(true, parameters);
        }
        internal override void pF8iFc(byte[] d, ushort v)
        {
            c(d, v);
        }
        internal override void pF8iFt(byte[] d, ushort v)
        {
            c(d, v);
        }
        internal override void pF8iFn(byte[] d, int v, int c)
        {
            this.v(d, v, c);
        }
        internal override void pF8iFB(byte[] d, int v, int c)
        {
            this.v(d, v, c);
        }
    }
    internal sealed class v : pF8
    {
        private pFc d;
        private pFc ead;
        public v()
            : base(168, 136)
        {
            d = new pFc(128);
            ead = new pFc(256);
        }
        /// <summary>
        /// Resets the given pFc, then feeds all of v followed by c as two bytes, low byte first.
        /// </summary>
        private void c(pFc d, byte[] v, ushort c)
        {
            d.gFciFb();
            byte[] array = new byte[2];
            array[0] = (byte)c;
            array[1] = (byte)(c >> 8);
            byte[] bytes = array;
            d.gFciFn(v, 0, v.Length);
            d.gFciFn(bytes, 0, bytes.Length);
        }
        internal override void pF8iFc(byte[] d, ushort v)
        {
            c(this.d, d, v);
        }
        internal override void pF8iFt(byte[] d, ushort v)
        {
            c(ead, d, v);
        }
        internal override void pF8iFn(byte[] d, int v, int c)
        {
            this.d.eFciFv(d, v, c);
        }
        internal override void pF8iFB(byte[] d, int v, int c)
        {
            ead.eFciFv(d, v, c);
        }
    }
    private pF8(int d, int v)
    {
        eaa = d;
        eab = v;
    }
}
