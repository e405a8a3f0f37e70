/// <summary>
/// Passes 9 to its base and holds a System.Array, read and written through GetValue and ApplyValue.
/// Clone gives the copy the same array reference. ApplyNode first copies pxo from the other node's
/// aqtz. It then takes the array from a kind 9 node, or from the stored value of a kind 7 node, and
/// throws for any other kind.
/// </summary>
internal sealed class ArrayValue : ValueNode2
{
	private System.Array elements;

	public ArrayValue() : base(9)
	{
	}

	public System.Array Elements()
	{
		return elements;
	}

	public void Elements(System.Array value)
	{
		elements = value;
	}

	public override object GetValue()
	{
		return Elements();
	}

	public override void ApplyValue(object value)
	{
		Elements((System.Array)value);
	}

	public override ValueNode2 Clone()
	{
		ArrayValue copy = new ArrayValue();
		copy.Elements(elements);
		copy.pxo(aqtz());
		return copy;
	}

	public override ValueNode2 ApplyNode(ValueNode2 node)
	{
		this.pxo(node.aqtz());
		switch (node.pxo())
		{
			case 9:
				Elements(((ArrayValue)node).Elements());
				break;
			case 7:
				Elements((System.Array)((ValueNode)node).StoredValue());
				break;
			default:
				throw new System.ArgumentOutOfRangeException();
		}
		return this;
	}
}
