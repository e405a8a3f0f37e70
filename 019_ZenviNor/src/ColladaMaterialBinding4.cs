/*
 * Holds a matrix payload and a material binding for one parsed element. Both stay null until set.
 * MaterialBuilder2 is named as the reader that handles this element.
 */
using ZenviNor.FileFormats.Svg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Jpg;
using ZenviNor.FileFormats.Core.Direction;
using ZenviNor.FileFormats.Svg.Text;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.System.Drawing.Imaging;
using ZenviNor.Exceptions.FileFormats;


internal sealed class ColladaMaterialBinding4 : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
	/// <summary>
	/// Null until SetContent is called, and GetContent returns it unchanged.
	/// </summary>
	private Matrix4 content = null;
	private BindMaterial bindMaterial = null;

    [System.Runtime.CompilerServices.SpecialName]
    public Matrix4 GetContent()
    {
        return content;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetContent(Matrix4 a)
    {
        content = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public BindMaterial GetBindMaterial()
    {
        return bindMaterial;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBindMaterial(BindMaterial a)
    {
        bindMaterial = a;
    }

    /// <summary>
    /// A new MaterialBuilder2 is created on each call rather than cached.
    /// </summary>
    internal override ColladaReaderBase CreateHandler()
    {
        return new MaterialBuilder2();
    }
}
