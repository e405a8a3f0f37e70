using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDirection : IfcGeometricRepresentationItem, IIfcDirection, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {

        #region Interface Implementations

        #region IfcDirection

        IfcCollection<double> IIfcDirection.DirectionRatios { get { return this.DirectionRatios.Select<double>(i => i.Value);} }

        #endregion

        #endregion

        #region Explicit IfcDirection Attributes
        /// <summary>
        /// Definition from IFC: The DirectionRatios are the components of the vector in the direction of each axis of a right-handed, 3-axis Cartesian coordinate system (“direction cosines”).
        ///  
        ///  HISTORY: In IFC Release 1.0 - 2.0 the DirectionRatios had two attribute values; in IFC 2.0 the .Z. coordinate value was added as an optional attribute. At IFC2x a 'legacy' rule had to be added to the entity IFCDIRECTION DirectionRatios WR2 to test for the number of items if they are smaller then testing for 3 items was necessary; now it is required to have 3 values as per the above definition. New types IfcPositiveRatioMeasure, IfcRatioMeasure. 
        /// </summary>
        [InversePropertyAttribute]
        [ListItemType(ItemType = typeof (IfcReal) )]
        public IfcCollection < IfcReal> DirectionRatios { get; set; }
        #endregion
    }
}
