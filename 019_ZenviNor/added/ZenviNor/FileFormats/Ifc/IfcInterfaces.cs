namespace ZenviNor.FileFormats.Ifc
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A defined type or select of an IFC schema (a value an entity attribute holds).
    /// </summary>
    [ComVisible(false)]
    public interface IIfcType
    {
    }
}
