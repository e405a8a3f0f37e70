/*
 * Decides whether two types have the same structure and scores how closely they agree. MatchTypes
 * unwraps by-ref, pointer and array types in step and recurses on their element types. Generic
 * types must share a definition and an argument count, and the scores of matching arguments are
 * added. Any other pair must be the same type.
 */
using System;

internal static class TypeMatcher
{
    /// <summary>
    /// Compares two types. This method is used to compare generic types.
    /// </summary>
    /// <param name="t1">The first type.</param>
    /// <param name="t2">The second type.</param>
    /// <param name="match">The match score.</param>
    /// <returns>true if types match</returns>
    public static bool MatchTypes(Type t1, Type t2, out int match)
    {
        match = 0;

        // Identical types, including two nulls, score 1 and return at once.
        if (t1 == t2)
        {
            match = 1;
            return true;
        }

        if (t1 == null || t2 == null)
            return false;

        // now destroy cases where not both are the same type
        if (t1.IsByRef)
        {
            // A by-ref type matches only another by-ref type. The score is the element types'
            // score, with no extra point for the by-ref level. Pointers below follow the same
            // rule.
            return !t2.IsByRef ? false : MatchTypes(t1.GetElementType(), t2.GetElementType(), out match);
        }
        
        if (t2.IsByRef)
            return false;

        if (t1.IsPointer)
        {
            return !t2.IsPointer ? false : MatchTypes(t1.GetElementType(), t2.GetElementType(), out match);
        }
        
        if (t2.IsPointer)
            return false;

        if (t1.IsArray)
        {
            if (!t2.IsArray)
                return false;

            // make sure ranks are the same
            if (t1.GetArrayRank() != t2.GetArrayRank())
                return false;

            // Arrays must also share a rank, so int[] against int[,] fails. The score comes only
            // from the element types.
            return MatchTypes(t1.GetElementType(), t2.GetElementType(), out match);
        }
        
        if (t2.IsArray)
            return false;

        if (t1.IsGenericType != t2.IsGenericType)
            return false;

        if (t1.IsGenericType)
        {
            // check if base types match
            var t1Base = t1.IsGenericTypeDefinition ? t1 : t1.GetGenericTypeDefinition();

            var t2Base = t2.IsGenericTypeDefinition ? t2 : t2.GetGenericTypeDefinition();

            if (t1Base != t2Base)
                return false;

            var t1Args = t1.GetGenericArguments();
            var t2Args = t2.GetGenericArguments();

            if (t1Args.Length != t2Args.Length)
                return false;

            // check that generic args match
            for (var i = 0; i < t1Args.Length; i++)
            {
                // compare type parameters
                int extraMatch;
                
                // An argument that fails to match adds nothing but does not fail the whole match.
                // For example, Dictionary<int,string> against Dictionary<int,long> adds 1 for int
                // and 0 for the mismatch, and the final increment below brings the score to 2.
                if (MatchTypes(t1Args[i], t2Args[i], out extraMatch))
                    match += extraMatch;
            }
        }
        else if (t1 != t2)
        {
            // Non-generic types reach this point only when they differ, because equal types
            // returned at the start. So this branch always rejects them.
            return false;
        }

        match++;
        return true;
    }
}
