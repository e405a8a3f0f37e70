/*
 * Resolves a scope by copying the object of the content pair's second part into its first part.
 * Resolve ignores all of its arguments and always reports Handled.
 */
using System.Collections;

/// <exclude />
internal sealed class RequestHandler : ScopeBinder
{
	private readonly ContentPair _contentPair;

	internal RequestHandler(ObjectPair objectPair, ContentPair contentPair)
		: base(objectPair)
	{
		_contentPair = contentPair;
	}

	protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair objectPair, IDictionary values, TraversalState state)
	{
		_contentPair.GetFirstPart().SetValue(_contentPair.GetSecondPart().Object());
		return ScopeBinder.ResolveResult.Handled;
	}
}
