/*
 * Decides whether two types match structurally and returns a score through the out parameter.
 * By-ref, pointer and array types match only the same kind, and arrays also need the same rank;
 * each such pair recurses on its element types. Generic types need the same definition and the
 * same argument count.
 */
using System;
using System.Runtime.CompilerServices;

static class TypeMatcher
{
    public static bool TryGetTypeMatchScore(Type t0, Type t1, out int dist)
    {
        // Zeroed first, so every false return leaves dist at 0.
        dist = 0;
        // equal types are closest to each other
        if (t0 == t1)
        {
            dist = 1;
            return true;
        }

        // Reached only when the types differ, so a single null means no match; two nulls are equal
        // and scored 1 above.
        if (t0 == null || t1 == null)
        {
            return false;
        }

        // check for references
        if (t0.IsByRef)
        {
            if (!t1.IsByRef)
                return false;
            return TryGetTypeMatchScore(t0.GetElementType(), t1.GetElementType(), out dist);
        }
        if (t1.IsByRef)
            return false;

        // check for pointers
        if (t0.IsPointer)
        {
            if (!t1.IsPointer)
                return false;
            return TryGetTypeMatchScore(t0.GetElementType(), t1.GetElementType(), out dist);
        }
        if (t1.IsPointer)
            return false;

        // check for arrays
        if (t0.IsArray)
        {
            if (!t1.IsArray)
                return false;
            // int[] against int[,] fails here before the element types are compared.
            if (t0.GetArrayRank() != t1.GetArrayRank())
                return false;
            return TryGetTypeMatchScore(t0.GetElementType(), t1.GetElementType(), out dist);
        }
        if (t1.IsArray)
            return false;


        // generic and non-generic types do not match
        if (t0.IsGenericType != t1.IsGenericType)
        {
            return false;
        }
        if (t0.IsGenericType)
        {
            // type definitions must be equal
            Type definition0 = t0.IsGenericTypeDefinition ? t0 : t0.GetGenericTypeDefinition();
            // An open definition is used as it is, so List<> and List<int> share a definition.
            Type definition1 = t1.IsGenericTypeDefinition ? t1 : t1.GetGenericTypeDefinition();
            if (definition0 != definition1)
                return false;

            Type[] pv0 = t0.GetGenericArguments();
            Type[] pv1 = t1.GetGenericArguments();
            if (pv0.Length != pv1.Length)
                return false;
            // Each argument pair that matches adds its score to dist.
            for (int i = 0; i < pv0.Length; ++i)
            {
                int gdist;
                if (TryGetTypeMatchScore(pv0[i], pv1[i], out gdist))
                {
                    dist += gdist;
                }
            }
        }
        else if (t0 != t1)
        {
            // Non-generic types that reach this point differ, so they do not match.
            return false;
        }
        // Adds one for this level on top of any argument scores.
        dist += 1;
        return true;
    }
}
