/*
 * Decides whether two types match structurally and scores how closely they do. By-ref, pointer and
 * array shapes must agree on both sides before their element types are compared recursively. A
 * generic type matches any type with the same definition and argument count, and its score grows
 * with each argument that also matches.
 */
using System;

internal static class TypeMatcher
{
    public static bool TryMatchType(Type expected, Type actual, out int score)
    {
        score = 0;
        // Identical types, including two nulls, score 1 at once.
        if (expected == actual)
        {
            score = 1;
            return true;
        }
        if (expected == null || actual == null)
        {
            return false;
        }
        // Wrapper levels add nothing, so the result is the element type's score.
        if (expected.IsByRef)
        {
            if (!actual.IsByRef)
            {
                return false;
            }
            return TryMatchType(expected.GetElementType(), actual.GetElementType(), out score);
        }
        if (actual.IsByRef)
        {
            return false;
        }
        if (expected.IsPointer)
        {
            if (!actual.IsPointer)
            {
                return false;
            }
            return TryMatchType(expected.GetElementType(), actual.GetElementType(), out score);
        }
        if (actual.IsPointer)
        {
            return false;
        }
        if (expected.IsArray)
        {
            if (!actual.IsArray)
            {
                return false;
            }
            if (expected.GetArrayRank() != actual.GetArrayRank())
            {
                return false;
            }
            return TryMatchType(expected.GetElementType(), actual.GetElementType(), out score);
        }
        if (actual.IsArray)
        {
            return false;
        }
        if (expected.IsGenericType != actual.IsGenericType)
        {
            return false;
        }
        if (expected.IsGenericType)
        {
            Type expectedDefinition = (expected.IsGenericTypeDefinition ? expected : expected.GetGenericTypeDefinition());
            Type actualDefinition = (actual.IsGenericTypeDefinition ? actual : actual.GetGenericTypeDefinition());
            if (expectedDefinition != actualDefinition)
            {
                return false;
            }
            Type[] expectedArguments = expected.GetGenericArguments();
            Type[] actualArguments = actual.GetGenericArguments();
            if (expectedArguments.Length != actualArguments.Length)
            {
                return false;
            }
            // An argument that fails to match adds nothing but does not fail the whole match.
            // List<int> against List<string> still returns true with score 1, and Dictionary<int,
            // string> against Dictionary<int, object> scores 2.
            for (int i = 0; i < expectedArguments.Length; i++)
            {
                if (TryMatchType(expectedArguments[i], actualArguments[i], out var argumentScore))
                {
                    score += argumentScore;
                }
            }
        }
        else if (expected != actual)
        {
            // Non-generic types that were not identical at the top never match.
            return false;
        }
        score++;
        return true;
    }
}
