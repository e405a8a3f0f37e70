/*
 * Base type holding one untyped value for an IFC select type.
 */
namespace ZenviNor.FileFormats.Ifc
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcSelect : IIfcSelect, IIfcType
    {
        public object Value { get; set; }
    }
}
