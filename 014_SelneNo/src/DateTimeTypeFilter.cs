/*
 * Treats a type as a date-time type only when it is exactly DateTime or nullable DateTime.
 */
using System;

internal abstract class DateTimeTypeFilter : JsonConverterBase
{
    protected DateTimeTypeFilter()
    {
    }

    [ByteValue(1)]
    public override bool IsDateTimeType(Type type)
    {
        if (type == typeof(DateTime) || type == typeof (DateTime?))
        {
            return true;
        }
        return false;
    }
}
