/// <summary>
/// Value node base that stores one content value in a read-only field.
/// </summary>
internal abstract class ValueBase2<T0> : ValueNode2
{
    public readonly T0 Value;

    protected ValueBase2(T0 content)
	{
		Value = content;
	}
}
