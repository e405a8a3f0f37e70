/*
 * Pairs a node array with an ArgumentSet under DescriptorKind.NodeList. Provider-based
 * constructors take the set from fbpk(), and single-node constructors wrap the node in a
 * one-element array. Describe joins each node's zrw() text, then appends the context's text
 * between two table strings.
 */
using System.Text;

internal sealed class NodeListDescriptor : DescriptorBase
{
	private readonly ListItem[] nodes;
	private readonly ArgumentSet context;
	/// <summary>
	/// Sets only the kind; nodes and context stay null unless a chaining constructor assigns them.
	/// </summary>
	internal NodeListDescriptor()
		: base(DescriptorKind.NodeList)
	{
	}

	internal NodeListDescriptor(ListItem node, ArgumentSet context)
		: this(new ListItem[1] { node }, context)
	{
	}

	internal NodeListDescriptor(ListItem[] nodes, ArgumentSet context)
		: this()
	{
		// The array is stored by reference, so later changes by the caller show through GetNodes
		// and Describe.
		this.nodes = nodes;
		this.context = context;
	}

	internal NodeListDescriptor(ListItem node, ContextProvider provider)
		: this(node, provider.fbpk())
	{
	}

	internal NodeListDescriptor(ListItem[] nodes, ContextProvider provider)
		: this(nodes, provider.fbpk())
	{
	}

	internal ListItem[] GetNodes()
	{
		return nodes;
	}

	internal ArgumentSet GetContext()
	{
		return context;
	}

	internal override string Describe()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ListItem item in GetNodes())
		{
			// The separator is chosen by builder length, so if the first node's text is empty, no
			// separator precedes the second.
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(StringTable.cgza(1247083913));
			}
			stringBuilder.Append(item.zrw());
		}
		stringBuilder.Append(StringTable.cgza(1247614452));
		stringBuilder.Append(GetContext().byxu().byxv());
		stringBuilder.Append(StringTable.cgza(1247613021));
		return stringBuilder.ToString();
	}
}
