/// <summary>
/// Maps the node's depth code to a value: twelve codes give a NumericValue of the node's weight
/// with a paired unit code, and code 13 gives an IndexedValue2 from the node's index. Any other
/// depth throws the error that CreateShortValueError builds, carrying that depth.
/// </summary>
internal abstract class CssProperty : PropertyRule
{
	protected CssProperty()
	{
	}

	public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
	{
		switch (node.GetDepth())
		{
		case 23:
			return new NumericValue(node.GetWeight(), 2);
		case 15:
			return new NumericValue(node.GetWeight(), 3);
		case 48:
			return new NumericValue(node.GetWeight(), 19);
		case 49:
			return new NumericValue(node.GetWeight(), 20);
		case 16:
			return new NumericValue(node.GetWeight(), 4);
		case 17:
			return new NumericValue(node.GetWeight(), 5);
		case 19:
			return new NumericValue(node.GetWeight(), 6);
		case 20:
			return new NumericValue(node.GetWeight(), 7);
		case 18:
			return new NumericValue(node.GetWeight(), 8);
		case 21:
			return new NumericValue(node.GetWeight(), 9);
		case 22:
			return new NumericValue(node.GetWeight(), 10);
		case 14:
			return new NumericValue(node.GetWeight(), 1);
		case 13:
			return new IndexedValue2(node.GetIndex(), 1);
		default:
			throw ErrorFactory.CreateShortValueError(node.GetDepth());
		}
	}
}
