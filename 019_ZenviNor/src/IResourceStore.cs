/// <summary>
/// Resource store of ObjectFlagTable values keyed by string, which also exposes names, a catalog
/// scope and CSS settings.
/// </summary>
internal interface IResourceStore : snm
{
    ObjectFlagTable GetResource(string p0);
    void SetResource(string p0, ObjectFlagTable p1);
    IStringList GetNames();
    IScope GetCatalog();
    CssStyle GetSettings();
}
