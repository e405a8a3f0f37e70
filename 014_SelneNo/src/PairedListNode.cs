/*
 * Wraps a value node and, when its GetCode is 2, reads it as an OptionList of alternating names
 * and values, storing each pair as an immutable NamePair in a list built once and handed out live
 * by GetPairs.
 */
using System.Collections.Generic;

internal sealed class PairedListNode : ValueNodeBase
{
	private readonly bool isPairMode;

	private readonly IList<PairedListNode.NamePair> pairs;

	private PairedListNode(ValueBase useNode) : base(useNode)
	{
		this.pairs = new List<PairedListNode.NamePair>();
		// isPairMode is true exactly when the node is not code 2, and then the pairs list stays
		// empty.
		this.isPairMode = !this.IsPairNode();
		if (!this.isPairMode)
		{
			OptionList list = (OptionList)useNode;
			// Items are read two at a time, so [a, 1, b, 2] gives (a, 1) and (b, 2); the list
			// needs an even count, since i + 1 is read for every even i.
			for (int i = 0; i < list.Count(); i += 2)
			{
				string name = ((LineStyleBase)list[i]).GetStringValue();
				string value = ((LineStyleBase)list[i + 1]).GetStringValue();
				this.pairs.Add(PairedListNode.NamePair.Create(name, value));
			}
		}
	}

	internal static PairedListNode Create(ValueBase useNode)
	{
		return new PairedListNode(useNode);
	}

	public IList<PairedListNode.NamePair> GetPairs()
	{
		return this.pairs;
	}

	public bool IsPairMode()
	{
		return this.isPairMode;
	}

	public sealed class NamePair
	{
		private readonly string value;

		private readonly string name;

		private NamePair(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		internal static PairedListNode.NamePair Create(string name, string value)
		{
			return new PairedListNode.NamePair(name, value);
		}

		public string GetName()
		{
			return this.name;
		}

		public string GetValue()
		{
			return this.value;
		}
	}
}
