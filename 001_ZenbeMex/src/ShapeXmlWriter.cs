/*
 * Writes small XML elements through ElementWriter3. Each method opens an element named by the
 * caller, adds integer or double attributes, and closes it. Each named efsg call is matched by a
 * bare efsg() call.
 */
using System.Windows.Forms;

internal static class ShapeXmlWriter
{
    #region Insert tags

    internal static void WriteColorElement(string e, ColorValue2 x, ElementWriter3 y, CompatMode z)
    {
        bool v = z == CompatMode.yjiz;
        y.efsg(e);
        y.efsg(StringTable2.Lookup(-2076319425));
        y.cmvb(StringTable2.Lookup(-2076800189), NumberFormatter3.dxhk(x.dick()).Substring(2));
        // The alpha child is written only when dicf() is not 0xFF, as the fraction dicf()/255
        // formatted for the compat mode; the two closing calls after it end the inner and outer
        // elements.
        if (x.dicf() != 0xFF)
        {
            y.efsg(StringTable2.Lookup(-2076319441));
            y.cmvb(StringTable2.Lookup(-2076800189), NumberFormatter2.dehy(x.dicf() / 255.0, v));
            y.efsg();
        }

        y.efsg();
        y.efsg();
    }

    internal static void WriteSizeElement(string d, int e, int x, ElementWriter3 y)
    {
        y.efsg(d);
        y.cmva(StringTable2.Lookup(-2076896511), e);
        y.cmva(StringTable2.Lookup(-2076887426), x);
        y.efsg();
    }

    internal static void WriteOffsetElement(string d, int e, int x, ElementWriter3 y)
    {
        y.efsg(d);
        y.cmva(StringTable2.Lookup(-2076717929), e);
        y.cmva(StringTable2.Lookup(-2076717938), x);
        y.efsg();
    }

    internal static void WriteVectorElement(string d, double e, double x, double w, ElementWriter3 y)
    {
        y.efsg(d);
        y.cmuy(StringTable2.Lookup(-2076896511), e);
        y.cmuy(StringTable2.Lookup(-2076887426), x);
        y.cmuy(StringTable2.Lookup(-2076887434), w);
        y.efsg();
    }

    internal static void WriteCoordinateElement(string d, double e, double x, double w, ElementWriter3 y)
    {
        y.efsg(d);
        y.cmuy(StringTable2.Lookup(-2076317693), e);
        y.cmuy(StringTable2.Lookup(-2076317638), x);
        y.cmuy(StringTable2.Lookup(-2077038574), w);
        y.efsg();
    }

    #endregion
}
