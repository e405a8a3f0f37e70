/*
 * Builds a new iC7 from the context's reader until t(endName) returns false, handing each entry
 * whose s() matches one fixed key to rC7.d and calling TUbiFb on the rest.
 */
using System.Runtime.CompilerServices;

namespace ZenbeMex.Examples.CSharp.Markup
{
    internal static class fC7
    {
        internal static iC7 d(OCZ context, string endName)
        {
            iC7 result = new iC7();
            bCZ reader = context.YK();

            while (reader.t(endName))
            {
                if (reader.s() == YFP.O(-746093471))
                    rC7.d(context, result);
                else
                    reader.TUbiFb();
            }

            return result;
        }
    }
}
