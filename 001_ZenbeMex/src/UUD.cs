/*
 * Parses the chart area entries. The first item, read as hUp, may switch on a fill flag and names
 * a style. The optional second, read as kUp, supplies a culture name and a check that gates the
 * style lookup.
 */
using System;
using System.Globalization;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Parses chart area.
/// </summary>
internal sealed class UUD : dUD
{
    // --------------------------------------------------------
    // Public Methods
    // --------------------------------------------------------

    public UUD(TUL d) : base(MUL.ChartArea, d, 2)
    {
    }

    // --------------------------------------------------------
    // Internal Methods
    // --------------------------------------------------------

    internal override void dUDiFu()
    {
        if (B() == null || B().Count == 0)
            return;

        hUp br = B()[0] as hUp;
        kUp cr = B().Count >= 2
            ? B()[1] as kUp
            : null;

        if (br?.v() == "fill_behind_chart")
            m().L(true);

        if (cr != null && cr.B("true_size_ratio", out DUp dr) && dr.v() != null)
            d(dr.v());

        v(br?.v(), cr);
    }

    /// <summary>
    /// Unknown culture names reset the RTL flag to false and the LCID to null instead of throwing.
    /// For example, "ar-SA" sets RTL to true.
    /// </summary>
    private void d(string d)
    {
        try
        {
            CultureInfo br = CultureInfo.GetCultureInfo(d);
            m().i(br.TextInfo.IsRightToLeft);
            m().z(br.LCID);
        }
        catch (CultureNotFoundException)
        {
            m().i(false);
            m().z(null);
        }
    }

    private void v(string d, kUp v)
    {
        if (string.IsNullOrWhiteSpace(d) || v == null || v.u("false_plot_only", -1) < 0)
            return;

        // The m().f() map is tried before Enum.TryParse, which is case-sensitive here.
        if ((m().f() != null && m().f().TryGetValue(d, out QUj br)) || Enum.TryParse(d, out br))
            m().H(br);
    }
}
