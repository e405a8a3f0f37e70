/*
 * Rasterizer contract for CAD pages: it is set up with image options and a page index, rasterizes
 * entities through an exporter, reports page size and bounds, and creates canvases, text nodes and
 * backgrounds.
 */
using System.Collections.Generic;

using ZenviNor;
using ZenviNor.ImageOptions;

internal interface IRasterizer
{
    ToleranceValue GetOptions();
    void Initialize(ImageOptionsBase options, int pageIndex);
    List<RenderSettings5> RasterizeEntities(ImageOptionsBase options, IImageExporter exporter);
    void ApplyRasterizationOptions(CadRasterizationOptions options);
    Vector3D2 GetPageSize(int pageIndex, ImageOptionsBase options);
    bool GetUseBackground();
    void SetUseBackground(bool useBackground);
    bool IsEmpty();
    ResourceCache GetBounds();
    /// <summary>
    /// Returns the bounds, shapes, and a transform with its inverse through out parameters, all of
    /// which any implementation must assign before returning.
    /// </summary>
    void GetBoundsOut(
        ImageOptionsBase options,
        int pageIndex,
        out Vector3D2 minPoint,
        out Vector3D2 maxPoint,
        out ShapeGroup shapes,
        out Transform2 transform,
        out Transform2 inverseTransform);
    NodeBase5 CreateCanvas(ImageOptionsBase options);
    IEnumerable<NodeBase5> EnumerateCanvases(int pageIndex);
    NodeBase5 CreateText(
        ToleranceValue tolerance,
        VisitableNode2 node,
        Color foreground,
        Color background,
        string text);
    void DrawBackground(VisitableNode2 node, ImageOptionsBase options);
}
