/*
 * Gets and sets the Collada Surfaces element held by an implementer.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal interface ISurfaceHolder
{
    Surfaces GetSurfaces();
    void SetSurfaces(Surfaces surfaces);
}
