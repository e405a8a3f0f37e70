/*
 * Decides whether two reflected types share the same shape and scores how closely they agree. It
 * unwraps by-reference, pointer and array types and compares generic types by definition and
 * arguments.
 */
using System;

internal static class TypeMatcher
{
	public static bool Matches(Type first, Type second, out int score)
	{
		score = 0;
		// Identical types, including two nulls, match with score 1.
		if (first == second)
		{
			score = 1;
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		// By-reference, pointer and array wrappers must appear on both sides, and arrays must also
		// have equal rank. The score is that of the element types alone, with no extra 1 added for
		// the wrapper.
		if (first.IsByRef)
		{
			if (!second.IsByRef)
			{
				return false;
			}
			return Matches(first.GetElementType(), second.GetElementType(), out score);
		}
		if (second.IsByRef)
		{
			return false;
		}
		if (first.IsPointer)
		{
			if (!second.IsPointer)
			{
				return false;
			}
			return Matches(first.GetElementType(), second.GetElementType(), out score);
		}
		if (second.IsPointer)
		{
			return false;
		}
		if (first.IsArray)
		{
			if (!second.IsArray)
			{
				return false;
			}
			if (first.GetArrayRank() != second.GetArrayRank())
			{
				return false;
			}
			return Matches(first.GetElementType(), second.GetElementType(), out score);
		}
		if (second.IsArray)
		{
			return false;
		}
		if (first.IsGenericType != second.IsGenericType)
		{
			return false;
		}
		if (first.IsGenericType)
		{
			// Open and constructed forms are reduced to their definition, so List<> and List<int>
			// pass this check.
			Type firstDefinition = first.IsGenericTypeDefinition ? first : first.GetGenericTypeDefinition();
			Type secondDefinition = second.IsGenericTypeDefinition ? second : second.GetGenericTypeDefinition();
			if (firstDefinition != secondDefinition)
			{
				return false;
			}
			Type[] firstArguments = first.GetGenericArguments();
			Type[] secondArguments = second.GetGenericArguments();
			if (firstArguments.Length != secondArguments.Length)
			{
				return false;
			}
			for (int i = 0; i < firstArguments.Length; i++)
			{
				int argumentScore;
				// A failing argument adds nothing but does not reject the whole type. For
				// Dictionary<int,string> against Dictionary<int,object>, only int matches, giving
				// 1 + 1 = 2.
				if (Matches(firstArguments[i], secondArguments[i], out argumentScore))
				{
					score += argumentScore;
				}
			}
		}
		else if (first != second)
		{
			return false;
		}
		score += 1;
		return true;
	}
}
