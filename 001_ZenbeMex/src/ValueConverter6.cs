/*
 * Abstract base whose Convert turns a value into a requested type.
 */
using System;

internal abstract class ValueConverter6
{
    protected ValueConverter6()
    {
    }

    public abstract object Convert(ConversionContext context, Type targetType, object value, FormatSettings4 settings);
}
