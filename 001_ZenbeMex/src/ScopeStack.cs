using System.Collections.Generic;

/// <summary>
/// Keeps a stack of nested scopes.
/// </summary>
internal sealed class ScopeStack
{
	private readonly Stack<RelationHolder> mScopes;

	/// <summary>
	/// Initialises a new instance of this class.
	/// </summary>
	internal ScopeStack()
	{
		mScopes = new Stack<RelationHolder>();
	}

	/// <summary>
	/// Returns the current scope.
	/// </summary>
	internal RelationHolder CurrentScope()
	{
		// Peek throws InvalidOperationException when no scope is open.
		return mScopes.Peek();
	}

	/// <summary>
	/// Opens a new scope for the given frame.
	/// </summary>
	internal void PushScope(ElementFrame frame)
	{
		MergeResult mapping = null;

		// When ejbm is set, the new scope gets a null mapping and does not inherit from its
		// parent.
		if (!frame.ejbm)
		{
			ContentWriter6 writer = frame.ejbu()[StringTable.cgza(1247612037)] as ContentWriter6;
			if (writer != null)
			{
				mapping = writer.bmlt();
			}

			// A frame without its own mapping inherits the enclosing scope's mapping.
			if (mapping == null && mScopes.Count > 0)
			{
				mapping = mScopes.Peek().GetMapping();
			}
		}

		mScopes.Push(new RelationHolder(mapping));
	}

	/// <summary>
	/// Closes the current scope.
	/// </summary>
	internal void PopScope()
	{
		// Every PopScope must pair with an earlier PushScope; Pop throws on an empty stack.
		mScopes.Pop();
	}
}
