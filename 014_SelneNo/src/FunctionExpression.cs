/// <summary>
/// Represents a named call with argument expressions that can be written out as text but not parsed
/// back. Serialize emits the name and the arguments' own Serialize output in parentheses, with a
/// fixed separator between arguments. Deserialize always throws, and equality looks only at the
/// name.
/// </summary>
internal sealed class FunctionExpression : ValueCodeBase
{
    private string name;
    private ValueCodeBase[] arguments;

    public FunctionExpression(string name, params ValueCodeBase[] arguments) : base(3)
    {
        this.name = name;
        this.arguments = arguments;
    }

    public string GetName()
    {
        return this.name;
    }

    public ValueCodeBase[] GetArguments()
    {
        return this.arguments;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Serialize()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // For example, name f with no arguments gives f(). With arguments a and b it gives f(, a,
        // the separator, b, ).
        builder.Append(this.name).Append('(');
        if (this.arguments.Length != 0)
        {
            builder.Append(this.arguments[0].Serialize());
            for (int i = 1; i < this.arguments.Length; i++)
            {
                builder.Append(StringTable.GetString(1522931808)).Append(this.arguments[i].Serialize());
            }
        }

        builder.Append(')');
        return builder.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void Deserialize(string value)
    {
        throw new StatusException((ushort)9);
    }

    protected override bool EqualsCode(ValueCodeBase other)
    {
        FunctionExpression function = (object)other as FunctionExpression;
        if (function == null)
        {
            return false;
        }

        if ((object)this == (object)function)
        {
            return true;
        }

        // Arguments are not compared, so two expressions with the same name and different
        // arguments count as equal.
        return this.name.Equals(function.name);
    }
}
