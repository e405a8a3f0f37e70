/*
 * Adds Try-style peek and pop to Stack<T>: on an empty stack they return false with a default item
 * instead of throwing.
 */
using System.Collections.Generic;

internal static class StackExtensions
{
	public static bool TryPeek<T>(this Stack<T> stack, [BoolFlagAttribute(false)] out T item)
	{
		if (stack.Count > 0)
		{
			item = stack.Peek();
			return true;
		}
		item = default(T);
		return false;
	}

	public static bool TryPop<T>(this Stack<T> stack, [BoolFlagAttribute(false)] out T item)
	{
		if (stack.Count > 0)
		{
			item = stack.Pop();
			return true;
		}
		item = default(T);
		return false;
	}
}
