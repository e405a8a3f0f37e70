/// <summary>
/// Collects the items up to a sentinel into an array.
/// </summary>
internal sealed class ChainCollector : NamedReference
{
	/// <summary>
	/// Performs the actions of this <see cref="ChainCollector"/> instance.
	/// </summary>
	/// <param name="modelStack">Evaluation stack.</param>
	internal override void Accept(DocumentReader3 modelStack)
	{
		if (modelStack == null)
			return;
		if (modelStack.GetItemCount() < 1)
			throw new System.Exception("arguments expected");

		// Fill args stack
		System.Collections.Generic.Stack<TypedValue> stack = new System.Collections.Generic.Stack<TypedValue>();
		// Items are popped until a SentinelValue; the sentinel itself is consumed and not stored.
		TypedValue current = modelStack.PopItem();
		int args = 0;
		// A stack that runs out before a sentinel appears throws, leaving the popped items
		// removed.
		while (!(current is SentinelValue))
		{
			stack.Push(current);
			args++;
			if (modelStack.GetItemCount() < 1)
				throw new System.Exception("arguments expected");
			current = modelStack.PopItem();
		}

		// Read reversed stack
		TypedValue[] models = new TypedValue[args];
		while (stack.Count > 0)
		{
			// Popping the temporary stack restores push order, so models[0] is the item that lay
			// deepest, just above the sentinel.
			models[args - stack.Count] = stack.Pop();
		}

		// Push the array
		modelStack.PushItem(new ArrayValue(models));
	}
}
