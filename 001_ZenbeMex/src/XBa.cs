/*
 * Context object holding a binary reader, fonts, options, a warning callback and related state,
 * created through the factory g.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Loading;

internal sealed class XBa
{
    internal BinaryReader a;

    internal bool h()
    {
        return YAa.Aa(c);
    }

    internal bool i()
    {
        // False whenever e is null.
        return e != null && e.x();
    }

    internal FontInfoCollection d;

    internal LoadOptions e;

    internal uCa b;

    internal IWarningCallback f;

    internal xBa c;

    private XBa()
    {
    }

    /// <summary>
    /// The factory sets every field except e, so i() returns false until e is assigned elsewhere.
    /// </summary>
    internal static XBa g(BinaryReader a, FontInfoCollection b, uCa c, xBa d, IWarningCallback e)
    {
        var context = new XBa();
        context.a = a;
        context.b = c;
        context.c = d;
        context.d = b;
        context.f = e;
        return context;
    }
}
