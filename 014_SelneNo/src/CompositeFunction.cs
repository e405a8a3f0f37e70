/// <summary>
///  Represents a composite value built from one or two arguments.
/// </summary>
internal sealed class CompositeFunction : ColorData
{
    private TypedRecord left;

    private TypedRecord right;

    public CompositeFunction(TypedRecord lhs, TypedRecord rhs)
        : base(25)
    {
        left = lhs;
        right = rhs;
    }

    /// <summary>
    /// Builds the string-table prefix and the left value, then adds the separator and the right
    /// value only when right is set, and ends with a closing parenthesis.
    /// </summary>
    public override string Serialize()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.GetString(1522947599));
        builder.Append(left.GetStringValue());
        if (right != null)
        {
            builder.Append(StringTable.GetString(1522931808));
            builder.Append(right.GetStringValue());
        }
        builder.Append(')');
        return builder.ToString();
    }

    public override void Deserialize(string imh)
    {
        // Parsing back is not supported: every call throws StatusException with code 15.
        throw new StatusException(15);
    }

    public override TextTriple GetReference()
    {
        // An absent right operand becomes a null second element.
        return TextTriple.Create(left.GetStringValue(), (right != null) ? right.GetStringValue() : null, null);
    }
}
