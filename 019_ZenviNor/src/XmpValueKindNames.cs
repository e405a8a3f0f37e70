/// <summary>
/// Maps the XmpArrayKind values Alternative, Ordered and Unordered each to a resource string; any
/// other value falls out of the switch and throws XmpException.
/// </summary>
internal static class XmpValueKindNames {
    public static string GetXmpTypeName(XmpArrayKind kind) {
        switch (kind) {
        case XmpArrayKind.Alternative:
            return ResourceStrings2.GetString(-923408325);
        case XmpArrayKind.Ordered:
            return ResourceStrings2.GetString(-923406402);
        case XmpArrayKind.Unordered:
            return ResourceStrings2.GetString(-923406464);
        }
        throw new ZenviNor.CadExceptions.XmpException(ResourceStrings2.GetString(-923405310));
    }
}
