/*
 * Converts a size between resolutions by multiplying each axis by its scale value and dividing by
 * its base value.
 */
using System;
using System.Drawing;

internal sealed class SizeScaler
{
    private readonly int m_BaseWidth;
    private readonly int m_BaseHeight;
    private readonly int m_ScaleWidth;
    private readonly int m_ScaleHeight;

    public SizeScaler(int origerHrizotalDpi, int origerVertikalDpi, int inWmfHrizotalUnitsPerInch, int inWmfVertikalUnitsPerInch)
    {
        this.m_BaseWidth = origerHrizotalDpi;
        this.m_BaseHeight = origerVertikalDpi;
        this.m_ScaleWidth = inWmfHrizotalUnitsPerInch;
        this.m_ScaleHeight = inWmfVertikalUnitsPerInch;
    }

    /// <summary>
    /// Only the base values are checked, since they are the divisors. For example, base 96 and
    /// scale 1440 turn a width of 10 into 10*1440/96 = 150.
    /// </summary>
    public SizeF ScaleSize(SizeF origSize)
    {
        if ((this.BaseWidth() == 0) || (this.BaseHeight() == 0))
        {
            throw new InvalidOperationException("Divisior shuld be a non zero");
        }
        return new SizeF((origSize.Width * this.ScaleWidth()) / ((float) this.BaseWidth()), (origSize.Height * this.ScaleHeight()) / ((float) this.BaseHeight()));
    }

    public int BaseWidth() => 
        this.m_BaseWidth;

    public int BaseHeight() => 
        this.m_BaseHeight;

    public int ScaleWidth() => 
        this.m_ScaleWidth;

    public int ScaleHeight() => 
        this.m_ScaleHeight;
}
