using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Select;
using ZenviNor.FileFormats.Ifc.IFC4.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.Extensions;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Definition from IFCDirection
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcDirection : IfcGeometricRepresentationItem,
    IIfcDirection,
    IIfcVector,
    IIfcPlacementDirectionSelect,
    IIfcEntity,
    IDrawingEntity
  {

    private IfcCollection<IfcReal> directionRatios;

    IfcCollection<double> IIfcDirection.DirectionRatios
    {
      get
      {
        return DirectionRatios.Select<double>(x => x.Value);
      }
    }

    /// <summary>
    /// Definition from IFCDirection.DirectionRatios
    /// </summary>
    [Ifc]
    [IfcCollectionItem(ItemType = typeof(IfcReal))]
    public IfcCollection<IfcReal> DirectionRatios
    {
      get
      {
        return directionRatios;
      }
      set
      {
        directionRatios = value;
      }
    }
  } // class
} // namespace
