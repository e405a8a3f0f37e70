/*
 * Gives converters a base whose IsDateTimeType accepts only DateTime and nullable DateTime and
 * returns false for all other types.
 */
using System;

internal abstract class DateTimeTypeSelector : JsonConverterBase
{
    protected DateTimeTypeSelector() : base()
    {
    }

    public override Boolean IsDateTimeType(Type a)
    {
        if ((a == typeof(DateTime)) || (a == typeof(DateTime?)))
        {
            return true; // type supported
        }

        return false;
    }
}
