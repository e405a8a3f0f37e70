/*
 * Takes apart and rebuilds reflection type modifiers. Each modifier is a GenericArgument whose bnt
 * holds the kind (0 by-ref, 1 array, 2 pointer) and, for arrays, whose bnu holds the rank.
 * GetTypeModifiers collects them from a Type, outermost first. ParseTypeModifiers collects them
 * from a type-name string by stripping suffixes from its end. ApplyTypeModifiers applies each
 * modifier returned by vu onto a base type.
 */
using System;

/// <summary>
/// Работа с модификаторами типов (ссылка, массив, указатель)
/// </summary>
internal static class TypeHelper
{
    private const int ModifierByRef = 0;
    private const int ModifierArray = 1;
    private const int ModifierPointer = 2;

    public static Type GetUnderlyingType(Type type)
    {
        // Recurses until no by-ref, array or pointer remains, so int[][] and int*& both end at
        // int.
        if (type.IsByRef || type.IsArray || type.IsPointer)
        {
            return GetUnderlyingType(type.GetElementType());
        }

        return type;
    }

    public static Type GetElementTypeOrSelf(Type type)
    {
        // Strips only one level, and only for by-ref or pointer types; arrays are returned as they
        // are, so int[]& gives int[] and int[] stays int[].
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }

        return type;
    }

    public static ValueStack<GenericArgument> GetTypeModifiers(Type type)
    {
        ValueStack<GenericArgument> modifiers = new ValueStack<GenericArgument>();
        Type current = type;
        while (true)
        {
            // Checks run from the outside in, so for a by-ref to int[,] the by-ref is recorded
            // first and then an array of rank 2. The loop stops at the first type with none of the
            // three modifiers.
            if (current.IsArray)
            {
                modifiers.vv(new GenericArgument { bnt = ModifierArray, bnu = current.GetArrayRank() });
            }
            else if (current.IsByRef)
            {
                modifiers.vv(new GenericArgument { bnt = ModifierByRef });
            }
            else
            {
                if (!current.IsPointer)
                {
                    break;
                }

                modifiers.vv(new GenericArgument { bnt = ModifierPointer });
            }

            current = current.GetElementType();
        }

        return modifiers;
    }

    public static ValueStack<GenericArgument> ParseTypeModifiers(string typeName)
    {
        string name = typeName;
        int index;
        ValueStack<GenericArgument> modifiers = new ValueStack<GenericArgument>();
        while (true)
        {
            if (name.EndsWith(StringDecryptor.GetString(-2029198183), StringComparison.Ordinal))
            {
                modifiers.vv(new GenericArgument { bnt = ModifierByRef });
                name = name.Substring(0, name.Length - 1);
            }
            else if (name.EndsWith(StringDecryptor.GetString(-2029198191), StringComparison.Ordinal))
            {
                modifiers.vv(new GenericArgument { bnt = ModifierPointer });
                name = name.Substring(0, name.Length - 1);
            }
            else if (name.EndsWith(StringDecryptor.GetString(-2029198199), StringComparison.Ordinal))
            {
                modifiers.vv(new GenericArgument { bnt = ModifierArray, bnu = 1 });
                // This suffix is two characters long and always means rank 1.
                name = name.Substring(0, name.Length - 2);
            }
            else
            {
                if (!name.EndsWith(StringDecryptor.GetString(-2029198208), StringComparison.Ordinal))
                {
                    break;
                }

                int rank = 1;
                int start = -1;
                // The scan starts at the second-to-last character, counts each comma as an extra
                // rank and stops at '['. Any other character throws, as does reaching the start
                // without a '['. Example: '[' followed by two commas gives rank 3, and the name is
                // cut at the '['.
                for (index = name.Length - 2; index >= 0; index--)
                {
                    switch (name[index])
                    {
                        case ',':
                            rank++;
                            break;
                        case '[':
                            start = index;
                            index = -1;
                            break;
                        default:
                            throw new InvalidOperationException(StringDecryptor.GetString(-2029198149));
                    }
                }

                if (start < 0)
                {
                    throw new InvalidOperationException(StringDecryptor.GetString(-2029198167));
                }

                name = name.Substring(0, start);
                modifiers.vv(new GenericArgument { bnt = ModifierArray, bnu = rank });
            }
        }

        return modifiers;
    }

    public static Type ApplyTypeModifiers(Type type, ValueStack<GenericArgument> modifiers)
    {
        Type result = type;
        while (modifiers.Count > 0)
        {
            GenericArgument modifier = modifiers.vu();
            switch (modifier.bnt)
            {
                case ModifierArray:
                    if (modifier.bnu == 1)
                    {
                        // Rank 1 uses MakeArrayType() to get an ordinary zero-based vector;
                        // MakeArrayType(1) would give a multidimensional array type of rank 1,
                        // which is a different type.
                        result = result.MakeArrayType();
                    }
                    else
                    {
                        result = result.MakeArrayType(modifier.bnu);
                    }

                    break;
                case ModifierByRef:
                    result = result.MakeByRefType();
                    break;
                case ModifierPointer:
                    result = result.MakePointerType();
                    break;
            }
        }

        return result;
    }
}
