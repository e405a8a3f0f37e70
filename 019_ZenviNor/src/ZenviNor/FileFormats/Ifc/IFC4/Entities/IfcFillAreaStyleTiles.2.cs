using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFillAreaStyleTiles : IfcGeometricRepresentationItem
{
    [IfcAttribute]
    [IfcAttributeInstanceSelectType(SelectType = typeof(IfcVector))]
    public IfcCollection<IfcVector> TilingPattern
    {
        get;
        set;
    }

    [IfcAttribute]
    [IfcAttributeInstanceSelectType(SelectType = typeof(IfcStyledItem))]
    public IfcCollection<IfcStyledItem> Tiles
    {
        get;
        set;
    }

    [IfcAttribute]
    public IfcPositiveRatioMeasure TilingScale
    {
        get;
        set;
    }
}
