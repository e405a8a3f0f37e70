/*
 * StateHelper builds an object array from its two arguments and the UTF-8 bytes of the evaluation
 * notice, each XORed with 417. SpeedLabels maps the integers -2 through 2 to speed names from
 * "Slow" to "Fast".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal static class StateHelper
{
    private static readonly object state;

    internal static void PackState(object o, bool b)
    {
        byte[] xorBytes = Encoding.UTF8.GetBytes(ProductInfo4.GetInstance3().GetEvaluationNotice());
        for (int i = 0; i < xorBytes.Length; i++)
        {
            // The XOR is done on int and the result cast back to byte.
            xorBytes[i] = (byte)(xorBytes[i] ^ 417);
        }

        var bar = new object[] { o, b, xorBytes };

        state.Equals(bar);
    }
}

internal sealed class SpeedLabels : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> labels =
        new System.Collections.Generic.Dictionary<int, string>
            { [-2] = "Slow", [-1] = "Medium Slow", [0] = "Standard", [1] = "Medium Fast", [2] = "Fast" };
}
