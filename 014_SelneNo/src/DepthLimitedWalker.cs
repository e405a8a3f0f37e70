/// <summary>
/// Lazily maps each input node to output nodes. With a maximum depth set, FilterBase.dijb yields at
/// most one result per node. Without one, jmj and ConstructorNode inputs are flattened into their
/// children; any other node is skipped, or rejected with a JsonException when flags are non-null
/// and enabled.
/// </summary>
internal sealed class DepthLimitedWalker : FilterBase
{
	private System.Nullable<int> maxDepth;

	public DepthLimitedWalker()
	{
	}

	public System.Nullable<int> GetMaxDepth()
	{
		return maxDepth;
	}

	public void SetMaxDepth(System.Nullable<int> value)
	{
		maxDepth = value;
	}

	public override System.Collections.Generic.IEnumerable<Node> Traverse(Node root, System.Collections.Generic.IEnumerable<Node> nodes, FlagHolder2 flags)
	{
		foreach (Node current in nodes)
		{
			// The depth is read again for each node, and because this is an iterator, nothing runs
			// until the result is enumerated.
			System.Nullable<int> depth = GetMaxDepth();
			if (depth.HasValue)
			{
				Node selected = FilterBase.dijb(current, flags, depth.GetValueOrDefault());
				if (selected != null)
				{
					yield return selected;
				}
			}
			else if (current is jmj || current is ConstructorNode)
			{
				foreach (Node child in (System.Collections.Generic.IEnumerable<Node>)current)
				{
					yield return child;
				}
			}
			else if (flags != null && flags.GetEnabled())
			{
				throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523569147), System.Globalization.CultureInfo.InvariantCulture, current.GetType().Name));
			}
		}
	}
}
