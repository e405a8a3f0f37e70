/// <summary>
/// Mesh element with a level, an index and root and leaf tests, linkable to another element with a
/// replace flag, and exposing material, curve, points, bounds, transform, normals, colors, channel
/// kind, style, layer and font settings.
/// </summary>
interface IMeshElement : IContextFactory {

    int GetLevel();

    void Link(IMeshElement other, bool replace);

    bool IsRoot();

    bool IsLeaf();

    IMetadataReader GetMaterial();

    ICadNode GetCurve();

    IPointArrayProvider GetPoints();

    int GetIndex();

    IFlagSet GetBounds();

    PropertySource GetTransform();

    PageHeader GetNormals();

    BlendKind GetColors();

    ColorChannelKind GetChannelKind();

    IDimensionalStyle GetStyle();

    ColorScheme GetLayer();

    FontSettings GetFontSettings();
}
