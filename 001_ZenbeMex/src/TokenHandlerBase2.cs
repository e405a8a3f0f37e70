/*
 * An abstract contract for handlers that insert a composite node, process a token, or process what
 * remains, each through a DocumentWriter3.
 */
using ZenbeMex;

internal abstract class TokenHandlerBase2
{
	internal abstract void InsertNode(DocumentWriter3 writer, CompositeNode node);

	internal abstract void ProcessRemaining(DocumentWriter3 writer);

	internal abstract void ProcessToken(DocumentWriter3 writer);
}
