/// <summary>
/// Node whose value is an ArgumentList. From returns null for null input and returns an existing
/// NodeValueWrapper as is. Any other object it wraps through ArgumentList.Create. FromSource and
/// FromSourceAlt build the list from a SourceStream through Create or CreateAlternate. The public
/// constructors wrap one or more expressions in a ValueCollection2.
/// </summary>
internal sealed class NodeValueWrapper : NodeBase2
	{
		private readonly ArgumentList arguments;

		private NodeValueWrapper(ArgumentList seq)
		{
			this.arguments = seq;
		}

		public NodeValueWrapper(ExpressionWrapper2 element)
		{
			this.arguments = new ValueCollection2(element);
		}

		public NodeValueWrapper(params ExpressionWrapper2[] listElements)
		{
			NodeBase2[] tmp = listElements;
			this.arguments = new ValueCollection2(tmp);
		}

		public static NodeValueWrapper From(object obj)
		{
			if (obj == null) return null;

			NodeValueWrapper result = obj as NodeValueWrapper;

			if (result != null)
				return result;

			return new NodeValueWrapper(ArgumentList.Create(obj));
		}

		public static NodeValueWrapper FromSource(SourceStream obj, bool euh)
		{
			return new NodeValueWrapper(ArgumentList.Create(obj, euh));
		}

		public static NodeValueWrapper FromSourceAlt(SourceStream obj, bool euh)
		{
			return new NodeValueWrapper(ArgumentList.CreateAlternate(obj, euh));
		}

		public override AsnObject GetNodeValue()
		{
			return arguments;
		}
	}
