namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Reader;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Writer;
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcParameterizedProfileDef
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcParameterizedProfileDef : IfcProfileDef, IPlacedEntity, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        private IfcAxis2Placement2D position;

        [IfcEntityMemberAttribute]
        public IfcAxis2Placement2D Position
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

        double IPlacedEntity.GetX()
        {
            if (this.Position == null) return 0.0;
            return this.Position.Location.Coordinates[0].Value;
        }

        double IPlacedEntity.GetY()
        {
            if (this.Position == null) return 0.0;
            return this.Position.Location.Coordinates[1].Value;
        }
    }
}
