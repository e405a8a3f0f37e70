/*
 * Adds an optional space type and an elevation with flooring to the spatial structure element,
 * plus private tests of whether a covering relation or a boundary relation names this space as its
 * relating space.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSpace 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/lexical/ifcspace.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpace : IfcSpatialStructureElement
	{
        /// <summary>
        /// Casting to object makes the null test a plain reference check that no == overload on the
        /// relating space's type can change; Equals then decides the match, and a null x throws.
        /// </summary>
        private bool IsCoveredBy(IfcRelCoversSpaces x)
        {
            return ((object)x.RelatingSpace == null)
                ? false
                : (x.RelatingSpace.Equals((object)this));
        }

        /// <summary>
        /// Null stands for no predefined type and is distinct from every enum member.
        /// </summary>
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSpaceTypeEnum> _predefinedType; //: OPTIONAL IfcSpaceTypeEnum;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure _elevationWithFlooring; //: OPTIONAL IfcLengthMeasure;

        /// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcspace.htm</remarks>
        [IfcPersistedProperty]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSpaceTypeEnum> @PredefinedType
        {
            get { return this._predefinedType; }
            set { this._predefinedType = value; }
        }

        /// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcspace.htm</remarks>
        [IfcPersistedProperty]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure @ElevationWithFlooring
        {
            get { return this._elevationWithFlooring; }
            set { this._elevationWithFlooring = value; }
        }

        /// <summary>
        /// Same logic as IsCoveredBy, except the null test uses == on the declared type, so an
        /// overload there would apply.
        /// </summary>
        private bool IsBoundedBy(IfcRelSpaceBoundary SpaceBoundary)
        {
            return (SpaceBoundary.RelatingSpace == null)
                ? false
                : SpaceBoundary.RelatingSpace.Equals((object)this);
        }
    }

}
