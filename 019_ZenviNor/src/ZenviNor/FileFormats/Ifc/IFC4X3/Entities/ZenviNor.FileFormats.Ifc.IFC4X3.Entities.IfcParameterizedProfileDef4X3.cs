#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcParameterizedProfileDef.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcParameterizedProfileDef4X3 : IfcProfileDef4X3, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        private IfcAxis2Placement2D4X3 position;

        double IIfcCoordinate.GetPositionX()
        {
            if (this.Position == null) return 0.0;
            return ((IfcCartesianPoint4X3)this.Position.Location).Coordinates[0].Value;
        }

        double IIfcCoordinate.GetPositionY()
        {
            if (this.Position == null) return 0.0;
            return ((IfcCartesianPoint4X3)this.Position.Location).Coordinates[1].Value;
        }

        /// <summary>
        /// Gets or sets the Position property value.
        /// </summary>
        [EntityAttribute]
        public IfcAxis2Placement2D4X3 Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }
    }
}
