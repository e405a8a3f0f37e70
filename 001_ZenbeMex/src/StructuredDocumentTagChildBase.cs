/*
 * Base for document child nodes that find their owning StructuredDocumentTag by casting through
 * ParentNode.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal abstract class StructuredDocumentTagChildBase : RCS
{
	protected StructuredDocumentTagChildBase(Document document, string name) : base(document, name)
	{
	}

	internal StructuredDocumentTag GetParentTag()
	{
		return (StructuredDocumentTag)((CCS)ParentNode).kCSiFt();
	}
}
