/*
 * IFC entities are drawing entities with an integer EntityLabel, and select types carry an object
 * Value. IfcVersion defaults to IFC2X3.
 */
namespace ZenviNor.FileFormats.Ifc
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IIfcEntity : IDrawingEntity
    {
        int EntityLabel { get; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IIfcSelect : IIfcType
    {
        object Value { get; set; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate bool IfcPredicate<T>(T arg);

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate TOut IfcSelectPredicate<TIn,TOut>(TIn @in);

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcVersion
    {
        IFC2X3 = 0,
        IFC4 = 1,
        IFC4X3 = 2
    }
}
