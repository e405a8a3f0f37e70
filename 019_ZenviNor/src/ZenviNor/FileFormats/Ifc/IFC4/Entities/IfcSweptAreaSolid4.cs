using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSweptAreaSolid</b> ABSTRACT SUPERTYPE OF (ONEOF (IfcExtrudedAreaSolid ,IfcRevolvedAreaSolid)) SUBTYPE OF IfcSolidModel;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public abstract class IfcSweptAreaSolid4 : IfcSolidModel4, IOwnedLink, IGeometricItem2, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
  {

    #region Public Properties

    /// <summary>
    /// SweptArea : IfcProfileDef;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProfileDef4"/>
    /// </summary>
    [EntityAttribute]
    public IfcProfileDef4 SweptArea { get; set; }

    /// <summary>
    /// Position  : OPTIONAL IfcAxis2Placement3D;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAxis2Placement3D4"/>
    /// </summary>
    [EntityAttribute]
    public IfcAxis2Placement3D4 Position { get; set; }
    #endregion

    #region IOwnedLink Implementation

    /// <summary>
    /// IfcProfileDef SweptArea
    /// </summary>
    IProfileDefinition IOwnedLink.GetPrimary()
    {
      return SweptArea;
    }

    /// <summary>
    /// IfcAxis2Placement3D Position
    /// </summary>
    IIfcLinkedEntity IOwnedLink.GetSecondary()
    {
      return Position;
    }
    #endregion
  }
}
