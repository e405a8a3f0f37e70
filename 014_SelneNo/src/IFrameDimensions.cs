/*
 * Combines five base interfaces with get/set pairs for a Vector3D format and a double width and
 * height.
 */
using SelneNo.FileFormats.Psd.Layers.LayerResources;

[TagAttribute]
internal interface IFrameDimensions : ISessionHolder,ITextStyleNode,IDwgObject,DatabaseObject,ICadHandleOwner
{
    Vector3D GetFormat();

    void SetFormat(Vector3D p0);

    double GetWidth();

    void SetWidth(double p0);

    double GetHeight();

    void SetHeight(double p0);
}
