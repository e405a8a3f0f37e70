using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadGroupEntity : CadEntity8
{
    /// <summary>
    /// The object type is set to layer filter, and the list starts empty, so GetObjects returns a
    /// list until SetObjects is given null.
    /// </summary>
    public CadGroupEntity()
        : base() { SetObjectType(CadConsts.CadObjectTypeName.LAYER_FILTER); Objects2 = new System.Collections.Generic.List<CadStringEntry>(); }
    /// <summary>
    /// Defines the name of the layer
    /// </summary>
    /// <returns> returns layer name</returns>
    public System.Collections.Generic.List<CadStringEntry> GetObjects()
    {
        return Objects2;
    }
    /// <summary>
    /// Defines the name of the layer
    /// </summary>
    /// <param name="layerName">layer name</param> 
    public void SetObjects(System.Collections.Generic.List<CadStringEntry> layerName)
    {
        // The list is stored by reference and is not copied.
        Objects2 = layerName;
    }
    internal override void AcceptPrimary(CadEntityVisitor objectCreator)
    {
        objectCreator.VisitEntity42(this);
    }
}
