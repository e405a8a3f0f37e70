using System;

internal static class TypeMatcher
{
    /// <summary>
    /// Priority counts matched nodes in the type tree: identical types give 1, and a generic type
    /// adds one per matching argument plus one for itself.
    /// </summary>
    public static bool IsMatch(Type t1, Type t2, out int priority)
    {
        priority = 0;

        //Identical types gets a priority of 1
        if (t1 == t2)
        {
            priority = 1;
            return true;
        }

        //If one of them is null, there is no match.
        if (t1 == null || t2 == null)
        {
            return false;
        }

        //By ref types => check the element type
        if (t1.IsByRef)
        {
            // By-ref, pointer and array types only match the same kind, comparing element types;
            // arrays also need equal rank.
            return !t2.IsByRef ? false : IsMatch(t1.GetElementType(), t2.GetElementType(), out priority);
        }

        if (t2.IsByRef)
        {
            return false;
        }


        //Pointer type => check the element type
        if (t1.IsPointer)
        {
            return !t2.IsPointer ? false : IsMatch(t1.GetElementType(), t2.GetElementType(), out priority);
        }

        if (t2.IsPointer)
        {
            return false;
        }


        //Array => check the element type
        if (t1.IsArray)
        {
            return !t2.IsArray
                ? false
                : t1.GetArrayRank() != t2.GetArrayRank()
                    ? false
                    : IsMatch(t1.GetElementType(), t2.GetElementType(), out priority);
        }

        if (t2.IsArray)
        {
            return false;
        }


        //Generic => check the generic element types.
        if (t1.IsGenericType != t2.IsGenericType)
        {
            return false;
        }

        if (t1.IsGenericType)
        {
            //Does the generic type definition match?
            var gen1 = t1.IsGenericTypeDefinition ? t1 : t1.GetGenericTypeDefinition();
            var gen2 = t2.IsGenericTypeDefinition ? t2 : t2.GetGenericTypeDefinition();

            if (gen1 != gen2)
            {
                return false;
            }

            //Does the generic type arguments match?
            var ga1 = t1.GetGenericArguments();
            var ga2 = t2.GetGenericArguments();

            if (ga1.Length != ga2.Length)
            {
                return false;
            }

            // Mismatched generic arguments do not fail the match; they only add nothing to the
            // priority.
            for (var num = 0; num < ga1.Length; num++)
            {
                if (IsMatch(ga1[num], ga2[num], out var prio))
                {
                    priority = priority + prio;
                }
            }
        }
        else if (t1 != t2)
        {
            return false;
        }

        priority = priority + 1;
        return true;
    }
}
