/*
 * Reflection helpers that test for closed Nullable types, peel off element types, and move
 * pointer, by-ref and array modifiers between a Type, a type-name suffix and a stack of IntPair
 * codes. In that stack, FirstValue 0 means a pointer, 1 a by-ref and 2 an array whose rank is held
 * in SecondValue. GetTypeModifiers and ParseTypeModifiers both leave the modifier nearest the base
 * type on top, which is the order in which ApplyTypeModifiers pops them to rebuild a type outward.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class TypeHelpers
{
    public static readonly Type ObjectType = typeof(object);
    public static readonly Type ValueTypeType = typeof(ValueType);
    public static readonly Type EnumType = typeof(Enum);
    public static readonly Type NullableType = typeof(Nullable<>);
    public static readonly Type VoidType = typeof(void);
    public static readonly Assembly OwnAssembly = typeof(TypeHelpers).Assembly;

    public static bool IsNullableType(Type type)
    {
        // Generic definitions are excluded because typeof(Nullable<>).GetGenericTypeDefinition()
        // returns itself, so the open type would otherwise count as nullable. Nullable<int>
        // returns true.
        if (type.IsGenericType && type.IsGenericTypeDefinition == false)
        {
            return type.GetGenericTypeDefinition() == NullableType;
        }
        return false;
    }

    public static Type GetRootElementType(Type type)
    {
        // Removes every level of array, pointer or by-ref, so int[][] and int*& both give int.
        while (type.HasElementType)
        {
            type = type.GetElementType();
        }
        return type;
    }

    public static Type StripReference(Type type)
    {
        // Removes only one pointer or by-ref level and leaves arrays intact: int& gives int, int**
        // gives int*, and int[] stays int[].
        if (type.HasElementType && type.IsArray == false)
        {
            type = type.GetElementType();
        }
        return type;
    }

    public static Stack<IntPair> GetTypeModifiers(Type type)
    {
        Stack<IntPair> modifiers = new Stack<IntPair>();
        Type current = type;
        // Walks from the outermost modifier inward and stops at the first type that has none; the
        // base type itself is not returned. Example: int*[] pushes (2,1) and then (0), leaving the
        // pointer on top.
        while (true)
        {
            if (current.IsArray)
            {
                modifiers.Push(new IntPair { FirstValue = 2, SecondValue = current.GetArrayRank() });
            }
            else if (current.IsByRef)
            {
                modifiers.Push(new IntPair { FirstValue = 1 });
            }
            else if (current.IsPointer)
            {
                modifiers.Push(new IntPair { FirstValue = 0 });
            }
            else
            {
                break;
            }
            current = current.GetElementType();
        }
        return modifiers;
    }

    public static Stack<IntPair> ParseTypeModifiers(string typeName)
    {
        Stack<IntPair> modifiers = new Stack<IntPair>();
        // Suffixes are removed from the right end one at a time, so the rightmost, outermost
        // modifier is pushed first and ends up lowest in the stack.
        while (true)
        {
            if (typeName.EndsWith(ResourceStrings.azv(844094021), StringComparison.Ordinal))
            {
                modifiers.Push(new IntPair { FirstValue = 1 });
                typeName = typeName.Substring(0, typeName.Length - 1);
            }
            else if (typeName.EndsWith(ResourceStrings.azv(844094029), StringComparison.Ordinal))
            {
                modifiers.Push(new IntPair { FirstValue = 0 });
                typeName = typeName.Substring(0, typeName.Length - 1);
            }
            else if (typeName.EndsWith(ResourceStrings.azv(844094069), StringComparison.Ordinal))
            {
                modifiers.Push(new IntPair { FirstValue = 2, SecondValue = 1 });
                typeName = typeName.Substring(0, typeName.Length - 2);
            }
            else if (typeName.EndsWith(ResourceStrings.azv(844094076), StringComparison.Ordinal))
            {
                int dim = 1;
                int bracketPos = -1;
                // Scans leftward from the character before the last one. Each comma adds a
                // dimension, and the first '[' ends the scan by setting i to -1. Any other
                // character throws, as does reaching the start without finding a '['. Two commas
                // give rank 3.
                for (int i = typeName.Length - 2; i >= 0; i--)
                {
                    switch (typeName[i])
                    {
                        case ',':
                            dim++;
                            break;
                        case '[':
                            bracketPos = i;
                            i = -1;
                            break;
                        default:
                            throw new InvalidOperationException(ResourceStrings.azv(844094055));
                    }
                }

                if (bracketPos < 0)
                {
                    throw new InvalidOperationException(ResourceStrings.azv(844093973));
                }

                typeName = typeName.Substring(0, bracketPos);
                modifiers.Push(new IntPair { FirstValue = 2, SecondValue = dim });
            }
            else
            {
                break;
            }
        }
        return modifiers;
    }

    public static Type ApplyTypeModifiers(Type type, Stack<IntPair> modifiers)
    {
        Type current = type;
        // Pops until the stack is empty, so the stack is consumed. Applying (0) and then (2,1) to
        // int gives int* and then int*[]. Codes other than 0, 1 or 2 are skipped.
        while (modifiers.Count > 0)
        {
            IntPair modifier = modifiers.Pop();
            switch (modifier.FirstValue)
            {
                case 0:
                    current = current.MakePointerType();
                    break;
                case 1:
                    current = current.MakeByRefType();
                    break;
                case 2:
                    // Rank 1 uses the parameterless overload because MakeArrayType(1) produces a
                    // distinct multidimensional rank-1 array type rather than the ordinary
                    // zero-based vector.
                    if (modifier.SecondValue == 1)
                    {
                        current = current.MakeArrayType();
                    }
                    else
                    {
                        current = current.MakeArrayType(modifier.SecondValue);
                    }
                    break;
            }
        }
        return current;
    }

    public static int GetTypeCode(Type type)
    {
        int code;
        // An exact table match wins. After that, arrays, enums, Nullable types, other value types
        // and the remaining reference types get fixed codes in that order. So an enum gives 19
        // before the value-type fallback is reached, and an unlisted decimal gives 25.
        if (TypeCodes.CodeByType.TryGetValue(type, out code))
        {
            return code;
        }

        if (type.IsArray)
        {
            return 9;
        }

        if (type.IsValueType)
        {
            if (type.IsSubclassOf(EnumType))
            {
                return 19;
            }

            if (IsNullableType(type))
            {
                return 5;
            }

            return 25;
        }

        return 4;
    }

    private static class TypeCodes
    {
        public static readonly Dictionary<Type, int> CodeByType = new Dictionary<Type, int>
        {
            { typeof(object), 7 },
            { typeof(byte), 12 },
            { typeof(sbyte), 17 },
            { typeof(short), 26 },
            { typeof(int), 1 },
            { typeof(long), 13 },
            { typeof(ushort), 16 },
            { typeof(uint), 3 },
            { typeof(ulong), 14 },
            { typeof(IntPtr), 0 },
            { typeof(UIntPtr), 20 },
            { typeof(float), 22 },
            { typeof(double), 8 },
            { typeof(bool), 15 },
            { typeof(char), 6 },
            { typeof(string), 10 }
        };
    }
}
