/*
 * Node whose NodeType is MoveFromRangeEnd. It gets a pUF from sUF.u, using its owning document and
 * c(), and it forwards visits to the visitor.
 */
namespace ZenbeMex.Bookmarks
{
	internal sealed class MoveFromRangeEnd : XUF
	{
		internal MoveFromRangeEnd(DocumentBase doc, int id, pCF name)
			: base(doc, id, name)
		{
		}

		internal pUF GetRangeStart()
		{
			return (pUF)sUF.u(base.Document, c());
		}

		public override bool Accept(DocumentVisitor visitor)
		{
			return VisitorActionToBool(visitor.ljyspj8l7y7ftwd7s77sevvrbyts6gaciFm(this));
		}

		public override NodeType NodeType
		{
			get
			{
				return NodeType.MoveFromRangeEnd;
			}
		}
	}
}
