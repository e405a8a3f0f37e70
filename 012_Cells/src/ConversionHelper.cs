/*
 * Builds DataTypeException instances with or without an inner exception, forwards a writer and a
 * text run to fpo.azcc, and stores decimal and DateTimeOffset values into a FieldValue.
 */
using Aspose.Cells.GridDesktop;

internal sealed class ConversionHelper
{
    public static DataTypeException Create(LoadErrorKind kind, string message)
    {
        return new DataTypeException(kind, message);
    }

    public static DataTypeException CreateWithInner(LoadErrorKind kind, string message, global::System.Exception inner)
    {
        return new DataTypeException(kind, message, inner);
    }

    internal static void Report(Writer writer, TextRun run)
    {
        fpo.azcc(writer, run);
    }

    /// <summary>
    /// A decimal is passed to buv.acuh as invariant-culture text, so the separator is '.'. A
    /// DateTimeOffset is stored as its DateTime part under TypeCode.DateTime. False means neither
    /// case applied.
    /// </summary>
    internal static bool TryWriteDateTimeOffset(FieldValue target, global::System.TypeCode typeCode, object value, bool option)
    {
        if (typeCode == global::System.TypeCode.Decimal)
        {
            buv.acuh(((decimal)value).ToString(global::System.Globalization.CultureInfo.InvariantCulture), target);
            return true;
        }
        if (value is global::System.DateTimeOffset)
        {
            target.aeop(global::System.TypeCode.DateTime, ((global::System.DateTimeOffset)value).DateTime, option);
            return true;
        }
        return false;
    }
}
