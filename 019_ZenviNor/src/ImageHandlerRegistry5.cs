/*
 * Registers a factory for each supported image type that builds that format's rasterizer from an
 * image, a fill mode and a name. Each factory casts the untyped image to the type its renderer
 * takes, so a factory given an image of another type throws InvalidCastException. Only the CAD
 * entries pass the name on. Bitmap images go through a helper that picks a renderer depending on
 * whether the bitmap has a descriptor.
 */
using ZenviNor;
using ZenviNor.FileFormats.Bitmap;
using ZenviNor.FileFormats.CF2;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Collada;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Draco;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.FileFormats.Fbx;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Iges;
using ZenviNor.FileFormats.Obj;
using ZenviNor.FileFormats.Plt;
using ZenviNor.FileFormats.PostScript;
using ZenviNor.FileFormats.Sat;
using ZenviNor.FileFormats.Stl;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Svg;
using ZenviNor.FileFormats.ThreeDS;
using ZenviNor.FileFormats.U3d;

[Metadata(ConfigKey.Rasterization)]
internal sealed class ImageHandlerRegistry5
{
    /// <summary>
    /// Most lambdas ignore the name parameter but declare it so that they match the shared factory
    /// signature.
    /// </summary>
    internal static void RegisterImageTypes()
    {
        // The lambdas are only handed to ImageHandlerRegistry2 here. None of them runs during
        // registration, so each cast happens later, when its factory is invoked.
        ImageHandlerRegistry2.Register(typeof(IfcImage), (image, fillMode, name) => new BuildContext((IfcImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(FbxImage), (image, fillMode, name) => new PenOptionsApplier((FbxImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(IgesImage), (image, fillMode, name) => new IgesRasterizer((IgesImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(EldeTix), (image, fillMode, name) => new CadRenderer((EldeTix)image, fillMode, name));
        // DWG and DXF images use the same CadRenderer, so their image types must be castable to
        // EldeTix.
        ImageHandlerRegistry2.Register(typeof(DwgImage), (image, fillMode, name) => new CadRenderer((EldeTix)image, fillMode, name));
        ImageHandlerRegistry2.Register(typeof(DxfImage), (image, fillMode, name) => new CadRenderer((EldeTix)image, fillMode, name));
        ImageHandlerRegistry2.Register(typeof(StlImage), (image, fillMode, name) => new StlRenderer((StlImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(DgnImage), (image, fillMode, name) => new DgnBoundsProvider((DgnImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(DwfImage), (image, fillMode, name) => new DwfPageRenderer((DwfImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(PltImage), (image, fillMode, name) => new PltImageExporter2((PltImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(CF2Image), (image, fillMode, name) => new Cf2ImageRenderer((CF2Image)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(ObjImage), (image, fillMode, name) => new ObjMeshBuilder((ObjImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(SvgImage), (image, fillMode, name) => new SvgImageSource((SvgImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(ColladaImage), (image, fillMode, name) => new ColladaGeometryBuilder((ColladaImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(StpImage), (image, fillMode, name) => new StpRenderer((StpImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(ThreeDSImage), (image, fillMode, name) => new ThreeDsDrawingRenderer((ThreeDSImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(U3dImage), (image, fillMode, name) => new U3dImageRenderer((U3dImage)image, fillMode));
        // GLB and glTF share GltfRasterizer by casting to GltfImageBase, so each of these types
        // must derive from it for the cast to succeed.
        ImageHandlerRegistry2.Register(typeof(GlbImage), (image, fillMode, name) => new GltfRasterizer((GltfImageBase)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(GltfImage), (image, fillMode, name) => new GltfRasterizer((GltfImageBase)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(DracoImage), (image, fillMode, name) => new ModelRenderer3D((DracoImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(SatImage), (image, fillMode, name) => new ImageSaveContext((SatImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(CgmImage), (image, fillMode, name) => new CgmRenderer((CgmImage)image, fillMode));
        ImageHandlerRegistry2.Register(typeof(PostScriptImage), (image, fillMode, name) => new PostScriptLoader((PostScriptImage)image, fillMode));
        // Bitmaps are not cast inline; the helper below decides which renderer fits the bitmap.
        ImageHandlerRegistry2.Register(typeof(BitmapImage), (image, fillMode, name) => CreateBitmapHandler(image, fillMode));
    }

    /// <summary>
    /// Chooses between two renderers for a bitmap. Without a descriptor, the bitmap itself is
    /// rendered. With one, the descriptor is given the bitmap's raster data and is rendered
    /// instead.
    /// </summary>
    private static IRasterizer CreateBitmapHandler(Image image, FillMode fillMode)
    {
        BitmapImage bitmap = (BitmapImage)image;
        if (bitmap.GetDescriptor() == null)
        {
            return new BitmapImageHandler(bitmap, fillMode);
        }

        // Attach runs before the ChartSeriesProvider is constructed, so the descriptor already
        // holds the raster data when the provider receives it.
        bitmap.GetDescriptor().Attach(bitmap.GetRasterData());
        return new ChartSeriesProvider(bitmap.GetDescriptor(), fillMode);
    }
}
