using System;

/// <summary>
/// Defines how to get a specific handler by its <see cref="string"/> name
/// </summary>
internal static class HandlerFactory4
{
    /// <summary>
    /// Returns the handler for the given <see cref="string"/> name
    /// </summary>
    /// <param name="compName"><see cref="string"/> name of the handler</param>
    /// <param name="name">The name of the handler that was chosen.</param>
    /// <returns>The handler.</returns>
    public static INameProvider2 CreateFormatHandler(string compName, out string name)
    {
        if (compName == null)
            throw new ArgumentNullException("compName");

        name = compName;

        if (compName == StringTable.GetString(1522940135))
            return new DefaultHandler2();
        if (compName == StringTable.GetString(1522704386))
            return new DefaultRecord();
        if (compName == StringTable.GetString(1522948059))
            return new EmptyBuilder();
        if (compName == StringTable.GetString(1522558643))
            return new DefaultLoadOptions();
        if (compName == StringTable.GetString(1522561074))
            return new BmpHandler();
        if (compName == StringTable.GetString(1522563037))
            return new ReservedNode();
        if (compName == StringTable.GetString(1522563048))
            return new DefaultFileFilters();
        if (compName == StringTable.GetString(1522925589))
            return new DefaultStringList();
        if (compName == StringTable.GetString(1522558671))
            return new KnownNamesRegistry();
        if (compName == StringTable.GetString(1522558937))
            return new ResourceStub();
        if (compName == StringTable.GetString(1522570991))
            return new DefaultMarker();
        if (compName == StringTable.GetString(1522558608))
            return new ReservedRecord();
        if (compName == StringTable.GetString(1522558681))
            return new DefaultOptions();
        if (compName == StringTable.GetString(1522561300))
            return new DefaultOptionsSet();

        name = StringTable.GetString(1522570972);
        return new StringCollectionBase();
    }
}
