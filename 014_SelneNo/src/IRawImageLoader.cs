/*
 * Loader contract paired with a probe: CanLoad tells whether a stream container with export
 * settings can be read, and Load returns the resulting ImageBase2.
 */
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Svg;
using SelneNo.FileFormats.Svg.Graphics;
using SelneNo.Shapes.Svg;
using SelneNo.Fonts.FontForge;
using SelneNo.Shapes;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

[TagAttribute]
internal interface IRawImageLoader
{
    ImageBase2 Load(
        SelneNo.StreamContainer p0,
        ExportSettings2 p1);

    bool CanLoad(
        SelneNo.StreamContainer p0,
        ExportSettings2 p1);
}
