internal sealed partial class FormatterConverter : System.Runtime.Serialization.IFormatterConverter
{
    private readonly ServerFormatterSource formatterSource;
    private readonly ObjectHolder holder;
    private readonly MemberDescriptor member;

    /// <summary>
    /// Source and holder are required; the member descriptor may be null and is passed through to
    /// ConvertNode as given.
    /// </summary>
    public FormatterConverter(ServerFormatterSource source, ObjectHolder objectHolder, MemberDescriptor memberDescriptor)
    {
        ArgumentGuard.RequireNotNull(source, StringTable.GetString(1523550357));
        ArgumentGuard.RequireNotNull(objectHolder, StringTable.GetString(1523565049));
        formatterSource = source;
        holder = objectHolder;
        member = memberDescriptor;
    }

    /// <summary>
    /// The value must be an OperandValue2, or the cast throws InvalidCastException; its Value is
    /// converted with the invariant culture.
    /// </summary>
    private T ConvertValue<T>(object value)
    {
        ArgumentGuard.RequireNotNull(value, StringTable.GetString(1522930929));
        return (T)System.Convert.ChangeType(((OperandValue2)value).Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Only Node values are accepted, and anything else throws ArgumentException; the conversion
    /// itself is done by the formatter source using this converter's holder and member.
    /// </summary>
    public object Convert(object value, System.Type type)
    {
        ArgumentGuard.RequireNotNull(value, StringTable.GetString(1522930929));
        Node node = value as Node;
        if (node == null)
        {
            throw new System.ArgumentException(StringTable.GetString(1523565038), StringTable.GetString(1523565005));
        }

        return formatterSource.ConvertNode(node, type, holder, member);
    }

    public object Convert(object value, System.TypeCode typeCode)
    {
        ArgumentGuard.RequireNotNull(value, StringTable.GetString(1522930929));
        OperandValue2 operand = value as OperandValue2;
        // OperandValue2 values are unwrapped to their Value, and any other value is converted
        // directly; both paths use the invariant culture.
        return System.Convert.ChangeType(operand != null ? operand.Value : value, typeCode, System.Globalization.CultureInfo.InvariantCulture);
    }
}
