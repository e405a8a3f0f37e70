/// <summary>
/// Caches common Type objects and the declaring assembly, and maps sixteen built-in types to
/// integer codes in a nested dictionary.
/// </summary>
internal static class TypeCodeCatalog
{
    public static readonly System.Type objectType = typeof(object);
    public static readonly System.Type valueType = typeof(System.ValueType);
    public static readonly System.Type enumType = typeof(System.Enum);
    /// <summary>
    /// This is the open generic definition: it equals typeof(int?).GetGenericTypeDefinition(), not
    /// typeof(int?) itself.
    /// </summary>
    public static readonly System.Type nullableType = typeof(System.Nullable<>);
    public static readonly System.Type voidType = typeof(void);
    public static readonly System.Reflection.Assembly catalogAssembly = typeof(TypeCodeCatalog).Assembly;

    private static class TypeCodes
    {
        /// <summary>
        /// Keys match exact types only: an enum does not share its underlying type's code, and a
        /// type such as decimal has no code. nint and nuint are IntPtr and UIntPtr at runtime.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<System.Type, int> Codes = new System.Collections.Generic.Dictionary<System.Type, int>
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
            { typeof(nint), 0 },
            { typeof(nuint), 20 },
            { typeof(float), 22 },
            { typeof(double), 8 },
            { typeof(bool), 15 },
            { typeof(char), 6 },
            { typeof(string), 10 }
        };
    }
}
