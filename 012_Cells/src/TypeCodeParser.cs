/// <summary>
/// Maps the first letter of a path slice to enum values and forwards flag resolution to a loaded
/// handler. ResolveFlags passes this instance and the workbook, with the loader's resource stream
/// and a fixed key, to EmbeddedResourceLoader's handler, and casts the result to a bool array.
/// ModeFromChar maps 'a', 's' and 'd' to Add, Set and Delete; any other letter, or a null or empty
/// path, gives None. CodeFromChar needs a non-null path: an empty path or 'n' gives None, and 's'
/// gives Char for one character and String otherwise. 'd', 'e', 'b' and 'i' give Double, Exponent,
/// Boolean and Integer; any other letter gives Unknown.
/// </summary>
internal sealed class TypeCodeParser
{
    internal static byte[] cachedBytes;
    internal static bool isInitialized;

    internal bool[] ResolveFlags(Workbook workbook)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = workbook;
        return (bool[])EmbeddedResourceLoader.GetHandler().Invoke(EmbeddedResourceLoader.GetResourceStream(), "ogD;>5sRe;", arguments);
    }

    internal static ModeKind3 ModeFromChar(FilePathInfo path)
    {
        if (path == null || path.IsEmpty())
        {
            return ModeKind3.None;
        }
        switch (path.Text[path.Start])
        {
            case 'a':
                return ModeKind3.Add;
            case 's':
                return ModeKind3.Set;
            case 'd':
                return ModeKind3.Delete;
            default:
                return ModeKind3.None;
        }
    }

    internal static CodeKind CodeFromChar(FilePathInfo path)
    {
        if (path.Length == 0)
        {
            return CodeKind.None;
        }
        switch (path.Text[path.Start])
        {
            case 'n':
                return CodeKind.None;
            case 's':
                if (path.Length != 1)
                {
                    return CodeKind.String;
                }
                return CodeKind.Char;
            case 'd':
                return CodeKind.Double;
            case 'e':
                return CodeKind.Exponent;
            case 'b':
                return CodeKind.Boolean;
            case 'i':
                return CodeKind.Integer;
            default:
                return CodeKind.Unknown;
        }
    }
}
