/*
 * Specializes LUq with fixed property values and the text "LISTNUM", along with copy support, two
 * conditional flags and a static helper that returns an integer from a freshly configured
 * instance.
 */
using ZenbeMex;
namespace ZenbeMex.Fields
{
    internal sealed class CUq : LUq
    {
        public CUq() { }
        internal override int d { get { return 9217; } }
        internal override int b { get { return 1; } }
        internal override int m { get { return 1; } }
        internal override string t { get { return "LISTNUM"; } }

        protected override void LUqiFu() { }

        internal override LUq LUqiFL3() { CUq listNum = new CUq(); LUqiFAK(listNum); return listNum; }

        internal override bool T { get { return DU7iFg() != null && DU7iFg().N().S3() && h(); } }

        /// <summary>
        /// K drops T's requirement on h() whenever S3() is false, so any state where T is true also
        /// makes K true.
        /// </summary>
        internal override bool K { get { return DU7iFg() != null && (!DU7iFg().N().S3() || h()); } }

        internal static int d(JU5 document, FUJ convertUtil)
        {
            CUq f = new CUq();
            f.nr(convertUtil);
            f.DU7iFN(document);
            return f.DU7iFz();
        }
    }
}
