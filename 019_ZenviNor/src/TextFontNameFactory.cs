using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Default implementation of specification interface
/// </summary>
/// <remarks>
/// IFC specification 4 version interface implementation
/// </remarks>
internal sealed class TextFontNameFactory : IIfcTypeProvider
{
    /// <returns>IfcTextFontName4 object which contains specification implementation</returns>
    public IIfcType GetIfcType()
    {
        // Returns the IFC4 text font name type.
        return new IfcTextFontName4();
    }
}
