/*
 * Decides whether two reflection types have the same shape and scores how closely they agree.
 * Identical types, including two nulls, score 1. By-ref, pointer and array wrappers must appear on
 * both sides and pass their element's result straight through. Generic types must share a
 * definition, and each matching argument adds its own score. Any other pair of distinct types
 * fails.
 */
using System;

internal static class TypeMatchScorer
{
    public static bool ScoreTypeMatch(Type first, Type second, out int score)
    {
        score = 0;
        if (first == second)
        {
            score = 1;
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.IsByRef)
        {
            if (!second.IsByRef)
            {
                return false;
            }
            return ScoreTypeMatch(first.GetElementType(), second.GetElementType(), out score);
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
            return ScoreTypeMatch(first.GetElementType(), second.GetElementType(), out score);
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
            // Ranks must agree, so int[] against int[,] fails.
            if (first.GetArrayRank() != second.GetArrayRank())
            {
                return false;
            }
            return ScoreTypeMatch(first.GetElementType(), second.GetElementType(), out score);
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
            // An open definition is compared as is, so List<> and List<int> share a definition.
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
                // A mismatched argument adds nothing but does not fail the match.
                // Dictionary<string,int> against Dictionary<string,long> scores 1 for the string
                // argument plus 1 below, giving 2.
                if (ScoreTypeMatch(firstArguments[i], secondArguments[i], out argumentScore))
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
