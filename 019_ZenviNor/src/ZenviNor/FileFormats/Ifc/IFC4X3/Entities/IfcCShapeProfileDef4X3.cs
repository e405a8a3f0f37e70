namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary><p>EXPRESS: <em>ENTITY IfcCShapeProfileDef</em></p></summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCShapeProfileDef4X3 : IfcParameterizedProfileDef4X3, IBoundedEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        /// <summary><p>EXPRESS: <em>Depth</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE Depth : IfcPositiveLengthMeasure</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 Depth { get; set; }

        /// <summary><p>EXPRESS: <em>Width</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE Width : IfcPositiveLengthMeasure</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 Width { get; set; }

        /// <summary><p>EXPRESS: <em>WallThickness</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE WallThickness : IfcPositiveLengthMeasure</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 WallThickness { get; set; }

        /// <summary><p>EXPRESS: <em>Girth</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE Girth : IfcPositiveLengthMeasure</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 Girth { get; set; }

        /// <summary><p>EXPRESS: <em>InternalFilletRadius</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE InternalFilletRadius : IfcNonNegativeLengthMeasure</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 InternalFilletRadius { get; set; }

        double IBoundedEntity.GetLeft()
        {
            return Depth.Value.Value;
        }

        double IBoundedEntity.GetTop()
        {
            return Width.Value.Value;
        }

        double IBoundedEntity.GetRight()
        {
            return WallThickness.Value.Value;
        }

        double IBoundedEntity.GetBottom()
        {
            return Girth.Value.Value;
        }

        double IBoundedEntity.GetDepth()
        {
            return InternalFilletRadius != null ? InternalFilletRadius.Value.Value : 0.0;
        }
    }
}
