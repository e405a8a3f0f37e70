namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    /// <summary>
    /// Defines values for text presentation specified by general presentation style
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTextStyleWithBoxCharacteristics2X3 : IfcEntityBase
    {
        private IfcPositiveLengthMeasure2X3 boxHeight;
        private IfcPositiveLengthMeasure2X3 boxWidth;
        private IfcPlaneAngleMeasure2X3 boxSlantAngle;
        private IfcPlaneAngleMeasure2X3 boxRotateAngle;
        private IfcSizeSelect2X3 characterSpacing;

        /// <summary>
        /// If a text box height has been specified, then the text character height measured shall be scaled along the 45 degree diagonal of the containing box to preserve the proportions of the text box.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure2X3 BoxHeight
        {
            get
            {
                return this.boxHeight;
            }

            set
            {
                boxHeight = value;
            }
        }

        /// <summary>
        /// If a text box width is specified then a text string shall be wrapped to the box width.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcPositiveLengthMeasure2X3 BoxWidth
        {
            get
            {
                return this.boxWidth;
            }

            set
            {
                boxWidth = value;
            }
        }

        /// <summary>
        /// The slant angle applies to a text box and is the clockwise offset from vertical of the sides of the text box.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcPlaneAngleMeasure2X3 BoxSlantAngle
        {
            get
            {
                return this.boxSlantAngle;
            }

            set
            {
                boxSlantAngle = value;
            }
        }

        /// <summary>
        /// The clockwise rotation angle of the text box about its lower left corner in the xy plane.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcPlaneAngleMeasure2X3 BoxRotateAngle
        {
            get
            {
                return this.boxRotateAngle;
            }

            set
            {
                boxRotateAngle = value;
            }
        }

        /// <summary>
        /// The amount of space that will be inserted between adjacent characters in a text run.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcSizeSelect2X3 CharacterSpacing
        {
            get
            {
                return this.characterSpacing;
            }

            set
            {
                characterSpacing = value;
            }
        }
    }
}
