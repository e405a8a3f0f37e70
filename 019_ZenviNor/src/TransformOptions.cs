/*
 * Holds three color-transform settings behind range-checked setters: a rendering intent, a
 * black-point compensation mode and a StringComparison. StringComparison starts as Ordinal, and
 * the other two start at their zero value.
 */
using System;
using System.Text;

internal sealed class TransformOptions
{
    private ColorRenderingIntent renderingIntent;

    private BlackPointCompensationMode blackPointCompensation;

    private StringComparison stringComparison;

    public TransformOptions()
    {
        stringComparison = StringComparison.Ordinal;
    }

    public ColorRenderingIntent GetRenderingIntent()
    {
        return renderingIntent;
    }

    public void SetRenderingIntent(ColorRenderingIntent value)
    {
        // The check is on the raw integer: 0 to 3 pass, while -1 or 4 throws
        // ArgumentOutOfRangeException and leaves the stored value unchanged.
        if ((int)value < 0 || (int)value > 3)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959148));
        }

        renderingIntent = value;
    }

    public BlackPointCompensationMode GetBlackPointCompensation()
    {
        return blackPointCompensation;
    }

    public void SetBlackPointCompensation(BlackPointCompensationMode value)
    {
        if ((int)value < 0 || (int)value > 1)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959143));
        }

        blackPointCompensation = value;
    }

    public StringComparison GetStringComparison()
    {
        return stringComparison;
    }

    public void SetStringComparison(StringComparison value)
    {
        // 0 to 5 spans the six standard StringComparison members, from CurrentCulture through
        // OrdinalIgnoreCase.
        if ((int)value < 0 || (int)value > 5)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959186));
        }

        stringComparison = value;
    }
}
