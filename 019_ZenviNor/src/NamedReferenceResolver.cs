/// <summary>
/// Resolves a named entry and pushes it onto the reader.
/// </summary>
internal sealed class NamedReferenceResolver : NamedReference
{
	/// <summary>
	/// Performs the actions of this <see cref="NamedReferenceResolver"/> instance.
	/// </summary>
	/// <param name="modelStack">Evaluation stack.</param>
	internal override void Accept(DocumentReader3 modelStack)
	{
		// A missing reader or current context ends the call silently without touching the stack.
		if (modelStack == null || modelStack.GetCurrentContext() == null)
			return;
		if (modelStack.GetItemCount() < 1)
			throw new System.Exception("dlac lisp function name expected");
		// The name is popped before lookup, so on any failure below it has already been removed
		// from the stack.
		TypedValue functionSymbol = modelStack.PopItem();
		string functionName;
		if (TypedValue.TryGetString(functionSymbol, out functionName) != true)
			throw new System.Exception("dlac lisp function name expected");

		if (System.String.IsNullOrEmpty(functionName))
			throw new System.Exception("dlac lisp function name expected");

		PropertyDictionary retFunction = modelStack.GetEntry(functionName);
		if (retFunction == null)
			throw new System.Exception("undefined dlac lisp function: " + functionName);

		// The resolved entry replaces the name on top of the stack.
		modelStack.PushItem(retFunction);
	}
}
