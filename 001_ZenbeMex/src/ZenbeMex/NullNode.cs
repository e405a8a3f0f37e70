namespace ZenbeMex
{
	internal sealed class NullNode : Node
	{
		internal NullNode(DocumentBase document)
		{
			this.A(document);
		}
		public override global::ZenbeMex.NodeType NodeType
		{
			get
			{
				return global::ZenbeMex.NodeType.Null;
			}
		}
		public override string GetText()
		{
			return string.Empty;
		}
		/// <summary>
		/// Always returns true and never calls into the visitor.
		/// </summary>
		public override bool Accept(global::ZenbeMex.DocumentVisitor visitor)
		{
			return true;
		}
	}
}
