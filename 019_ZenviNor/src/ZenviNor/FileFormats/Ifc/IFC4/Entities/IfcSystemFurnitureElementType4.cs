using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSystemFurnitureElementType</b> SUBTYPE OF IfcFurnishingElementType;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSystemFurnitureElementType4 : IfcFurnishingElementType4
  {

    #region Public Properties

    /// <summary>
    /// PredefinedType : OPTIONAL IfcSystemFurnitureElementTypeEnum;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSystemFurnitureElementTypeEnum4"/>
    /// </summary>
    [EntityAttribute]
    public IfcSystemFurnitureElementTypeEnum4? PredefinedType { get; set; }
    #endregion
  }
}
