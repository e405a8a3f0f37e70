/// <summary>
/// Field result defined by a single stored name, which it uses in three separate ways.
/// EvaluateField resolves the name in the field's context through FieldResolver and hands off to
/// the result. FormatResult parses the name as a date-time value and hands off formatting to it.
/// TryGetNumber looks the name up through MeasureContext. When a lookup fails, the first two return
/// null and TryGetNumber returns false with 0.
/// </summary>
internal sealed class NamedFieldEvaluator : FieldResult
{
    private readonly string name;

    internal NamedFieldEvaluator(string mappingName)
    {
        name = mappingName;
    }

    internal override FieldFormat EvaluateField(FieldValue2 value, ZenbeMex.Fields.Field field)
    {
        MeasureContext context = FieldResolver.Resolve(new FieldContext(field), name);
        if (context == null)
            return null;

        return context.EvaluateField(value, field);
    }

    internal override string FormatResult(string text, int index, ZenbeMex.Fields.IFieldResultFormatter formatter)
    {
        DateTimeFieldValue dateValue = DateTimeFieldValue.Parse(name);
        if (dateValue == null)
            return null;
        return dateValue.FormatField(text, index, formatter);
    }

    internal override bool TryGetNumber(out double number)
    {
        MeasureContext context = MeasureContext.FromName(name);

        if (context != null)
        {
            number = context.GetValue();
            return true;
        }
        else
        {
            number = 0.0;
            return false;
        }
    }

    internal override string Expression
    {
        get { return name; }
    }

    internal override ModeFlag2 Kind
    {
        get { return ModeFlag2.Named; }
    }
}
