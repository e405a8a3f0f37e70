/*
 * Compares two types structurally and scores the match. By-ref, pointer and array types must agree
 * in kind, and arrays also in rank, before their element types are compared. Generic types must
 * share a definition, and each matching argument adds its score plus 1 for the generic type
 * itself.
 */
using System;

namespace Aspose.PSD
{
	internal static class TypeMatcher
	{
		public static bool AreTypesEquivalent(Type first, Type second, out int score)
		{
			score = 0;
			// Two nulls also land here and score 1.
			if (first == second)
			{
				score = 1;
				return true;
			}
			if (null == first || null == second)
			{
				return false;
			}
			if (first.IsByRef)
			{
				if (!second.IsByRef)
				{
					return false;
				}
				// Wrapper kinds pass the element's score through unchanged, with no extra point
				// for the wrapper.
				return AreTypesEquivalent(first.GetElementType(), second.GetElementType(), out score);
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
				return AreTypesEquivalent(first.GetElementType(), second.GetElementType(), out score);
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
				return AreTypesEquivalent(first.GetElementType(), second.GetElementType(), out score);
			}
			if (second.IsArray)
			{
				return false;
			}
			// Any non-generic pair reaching this point differs and fails, so only the generic
			// branch can accept two different types.
			if (first.IsGenericType != second.IsGenericType)
			{
				return false;
			}
			if (first.IsGenericType)
			{
				Type genericTypeDefinition = (first.IsGenericTypeDefinition ? first : first.GetGenericTypeDefinition());
				Type genericTypeDefinition2 = (second.IsGenericTypeDefinition ? second : second.GetGenericTypeDefinition());
				if (genericTypeDefinition != genericTypeDefinition2)
				{
					return false;
				}
				Type[] genericArguments = first.GetGenericArguments();
				Type[] genericArguments2 = second.GetGenericArguments();
				if (genericArguments.Length != genericArguments2.Length)
				{
					return false;
				}
				// Arguments that don't match are skipped rather than failing the comparison.
				// List<int> against List<string> still matches with score 1.
				// Dictionary<int,string> against Dictionary<int,object> scores 1 for int plus 1,
				// which is 2.
				for (int i = 0; i < genericArguments.Length; i++)
				{
					int argumentScore;
					if (AreTypesEquivalent(genericArguments[i], genericArguments2[i], out argumentScore))
					{
						score += argumentScore;
					}
				}
			}
			else if (first != second)
			{
				return false;
			}
			score++;
			return true;
		}
	}
}
