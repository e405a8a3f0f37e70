/// <summary>
/// Configuration node that fills its inherited string lists from resource strings at construction.
/// Each instance gets its own new List objects, so changing one catalog's lists leaves other
/// instances untouched. The list sizes are fixed by the constructor: efxt 5, Includes 3, Excludes
/// 7, Requires 5, Warnings 2, Errors 3, Notes 4, Tags 10, efye 59 and Sources 7. GetContext and
/// GetResolver return the two private fields as they are.
/// </summary>
internal sealed class KeywordCatalog : ConfigNode2
{
    #region Fields And Properties
    /// <summary>
    /// Nothing in this class assigns context, so GetContext returns null for every instance built
    /// here.
    /// </summary>
    private RegistryContext context;

    /// <summary>
    /// Created together with the catalog; GetResolver returns this same object on every call rather
    /// than a new builder.
    /// </summary>
    private PathBuilder5 resolver = new PathBuilder5();

    #endregion

    public KeywordCatalog()
    {
        // Every entry is fetched through ResourceStrings2 when the constructor runs, so the lists
        // hold the resolved strings, not the numeric keys.
        efxt = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-922973028), ResourceStrings2.GetString(-922973074), ResourceStrings2.GetString(-922973061), ResourceStrings2.GetString(-922973097), ResourceStrings2.GetString(-922973152) });
        Includes = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-922973130), ResourceStrings2.GetString(-923666857), ResourceStrings2.GetString(-923391859) });
        Excludes = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-923330830), ResourceStrings2.GetString(-923330623), ResourceStrings2.GetString(-922770613), ResourceStrings2.GetString(-923354188), ResourceStrings2.GetString(-922773645), ResourceStrings2.GetString(-922768641), ResourceStrings2.GetString(-923512369) });
        Requires = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-922771355), ResourceStrings2.GetString(-923336163), ResourceStrings2.GetString(-923696785), ResourceStrings2.GetString(-923683937), ResourceStrings2.GetString(-922771350) });
        Warnings = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-922769228), ResourceStrings2.GetString(-922769353) });
        Errors = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-922973125), ResourceStrings2.GetString(-922769410), ResourceStrings2.GetString(-922973164) });
        Notes = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-923391418), ResourceStrings2.GetString(-922972689), ResourceStrings2.GetString(-922776270), ResourceStrings2.GetString(-922972688) });
        // Tags gets exactly ten entries, listed in the order they are added, and that order is
        // kept in the List.
        Tags = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-922972736), ResourceStrings2.GetString(-922972720), ResourceStrings2.GetString(-922972753), ResourceStrings2.GetString(-922972738), ResourceStrings2.GetString(-922972800), ResourceStrings2.GetString(-922972770), ResourceStrings2.GetString(-922972818), ResourceStrings2.GetString(-922972804), ResourceStrings2.GetString(-922972854), ResourceStrings2.GetString(-922972839) });
        // efye is the largest list, with 59 entries. Duplicates are not filtered out, so any
        // repeated resource string would appear twice.
        efye = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-923508770), ResourceStrings2.GetString(-923508879), ResourceStrings2.GetString(-923391467), ResourceStrings2.GetString(-922768996), ResourceStrings2.GetString(-922972884), ResourceStrings2.GetString(-923302736), ResourceStrings2.GetString(-922978651), ResourceStrings2.GetString(-922972868), ResourceStrings2.GetString(-922972902), ResourceStrings2.GetString(-922978688), ResourceStrings2.GetString(-923513995), ResourceStrings2.GetString(-923513992), ResourceStrings2.GetString(-923514040), ResourceStrings2.GetString(-923512105), ResourceStrings2.GetString(-922972426), ResourceStrings2.GetString(-923435927), ResourceStrings2.GetString(-922773687), ResourceStrings2.GetString(-922773722), ResourceStrings2.GetString(-922769031), ResourceStrings2.GetString(-922972466), ResourceStrings2.GetString(-922972452), ResourceStrings2.GetString(-923514100), ResourceStrings2.GetString(-923519617), ResourceStrings2.GetString(-923514086), ResourceStrings2.GetString(-923513613), ResourceStrings2.GetString(-923513664), ResourceStrings2.GetString(-923513633), ResourceStrings2.GetString(-923513684), ResourceStrings2.GetString(-922768276), ResourceStrings2.GetString(-922978703), ResourceStrings2.GetString(-922972504), ResourceStrings2.GetString(-922978736), ResourceStrings2.GetString(-923513670), ResourceStrings2.GetString(-922972542), ResourceStrings2.GetString(-922767669), ResourceStrings2.GetString(-922767814), ResourceStrings2.GetString(-922767863), ResourceStrings2.GetString(-922768953), ResourceStrings2.GetString(-923511329), ResourceStrings2.GetString(-923513541), ResourceStrings2.GetString(-922972515), ResourceStrings2.GetString(-922972568), ResourceStrings2.GetString(-922769250), ResourceStrings2.GetString(-922769299), ResourceStrings2.GetString(-923431705), ResourceStrings2.GetString(-922773706), ResourceStrings2.GetString(-922773745), ResourceStrings2.GetString(-922769177), ResourceStrings2.GetString(-922769166), ResourceStrings2.GetString(-922978782), ResourceStrings2.GetString(-922769204), ResourceStrings2.GetString(-922769241), ResourceStrings2.GetString(-922768161), ResourceStrings2.GetString(-923513009), ResourceStrings2.GetString(-922972606), ResourceStrings2.GetString(-923513072), ResourceStrings2.GetString(-923516680), ResourceStrings2.GetString(-923516792), ResourceStrings2.GetString(-923506455) });
        // Sources is filled last; subclasses or callers reading the lists during construction
        // would not see it yet.
        Sources = new System.Collections.Generic.List<string>(new[] { ResourceStrings2.GetString(-922769265), ResourceStrings2.GetString(-922972579), ResourceStrings2.GetString(-922972628), ResourceStrings2.GetString(-922972616), ResourceStrings2.GetString(-922972649), ResourceStrings2.GetString(-922972186), ResourceStrings2.GetString(-922972174) });
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override RegistryContext GetContext() { return this.context; }

    [System.Runtime.CompilerServices.SpecialName]
    public override PathBuilder5 GetResolver() { return this.resolver; }
}
