/*
 * Defines two shared instances of the mF3-derived type, each built from one common prefix joined
 * with a different suffix.
 */
namespace ZenbeMex.Replacing
{
    internal sealed class jFm : mF3
    {
        private jFm(string str) : base(str)
        {
        }

        private static readonly string Prefix = TFg.M.mF3iFu(YFP.O(-745918094)).g();

        public static readonly jFm v = new jFm(Prefix + YFP.O(-746308244));

        public static readonly jFm c = new jFm(Prefix + YFP.O(-746308267));
    }
}
