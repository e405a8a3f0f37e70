using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal static class FieldParsing
{
    // Parses a string containing the field and produces a special object describing the field.
    internal static uda ParseField(Yda context, string fieldCode)
    {
        return FieldParsing.InternalParseField(context, fieldCode, new aea(false));
    }

    // Parses a field code inserted into a document as a text segment.
    internal static uda ParseFieldFromText(Yda context, string fieldCode)
    {
        return FieldParsing.InternalParseField(context, fieldCode, new aea(false, true, false));
    }

    // Parses the code of an existing field.
    internal static uda ParseField(ZenbeMex.Fields.Field field, string fieldCode)
    {
        Yda context = new Yda(field);
        return FieldParsing.InternalParseField(context, fieldCode, new aea(true));
    }

    // Parses a string containing the field and produces a special object describing the field.
    private static uda InternalParseField(Yda context, string fieldCode, Zda options)
    {
        // A null parse result becomes a placeholder description from Pda.b rather than null, so
        // callers of ParseField never need a null check.
        Rda parsedCode = Wda.h(context, fieldCode, options);
        if (parsedCode == null)
            return Pda.b();
        return Tda.a(parsedCode);
    }

    // Parses an include field code and produces a special object that describes the field.
    internal static Nda ParseFieldInclude(Yda context, string fieldCode)
    {
        // Defaults the flag passed to Bea to true.
        return FieldParsing.ParseFieldInclude(context, fieldCode, true);
    }

    // Parses an include field code and produces a special object that describes the field.
    internal static Nda ParseFieldInclude(Yda context, string fieldCode, bool flag)
    {
        // Equals signs, cell marks, tabs and carriage returns all become spaces so they act as
        // plain separators; the string length stays the same.
        fieldCode = fieldCode.Replace('=', ' ')
            .Replace('\u0007', ' ')
            .Replace('\t', ' ')
            .Replace('\r', ' ');

        Rda parsedCode = Wda.h(context, fieldCode, new Bea(flag));
        // Unlike the general parsers, an include code that fails to parse yields null.
        if (parsedCode == null)
            return null;

        // The as cast also yields null when the parsed code is not an Nda description.
        return (object)Tda.a(parsedCode) as Nda;
    }
}
