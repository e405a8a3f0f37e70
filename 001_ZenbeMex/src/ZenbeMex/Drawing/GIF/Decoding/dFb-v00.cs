/*
 * Builds eight oFF objects for the base class GFF in the constructor, each from three integers,
 * the shared value 6 and one of the static uint tables declared here.
 */
namespace ZenbeMex.Drawing.GIF.Decoding
{
    internal sealed partial class dFb : GFF
    {
        private static readonly uint[] d;

        private static readonly uint[] v;

        private static readonly uint[] c;

        private static readonly uint[] t;

        private static readonly uint[] n;

        private static readonly uint[] B;

        private static readonly uint[] b;

        private static readonly uint[] m;

        /// <summary>
        /// Initializes a new instance of the <see cref="dFb"/> class.
        /// </summary>
        public dFb()
        {
            base.d = new oFF(30, 192, 6, d);
            // Fields and tables are crossed: base.v takes c, base.c takes v, and base.n, base.B
            // and base.b take b, n and B.
            base.v = new oFF(31, 192, 6, c);
            base.c = new oFF(30, 1, 6, v);
            base.t = new oFF(4, 192, 6, t);
            base.n = new oFF(4, 192, 6, b);
            base.B = new oFF(5, 192, 6, n);
            base.b = new oFF(1, 192, 6, B);
            base.m = new oFF(4, 1, 6, m);
        }
    }
}
