namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    /// <summary>
    /// Defines values for text presentation derived from general presentation style
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTextStyleTextModel2X3 : IfcEntityBase
    {
        private IfcSizeSelect2X3 textIndent;
        private IfcTextAlignment2X3 textAlign;
        private IfcTextDecoration2X3 textDecoration;
        private IfcSizeSelect2X3 letterSpacing;
        private IfcSizeSelect2X3 wordSpacing;
        private IfcTextTransformation2X3 textTransform;
        private IfcSizeSelect2X3 lineHeight;

        /// <summary>
        /// Amount of space that the beginning of the first line of text in a text run will be indented.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcSizeSelect2X3 TextIndent
        {
            get
            {
                return this.textIndent;
            }

            set
            {
                textIndent = value;
            }
        }

        /// <summary>
        /// Specifies the horizontal alignment of the text.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcTextAlignment2X3 TextAlign
        {
            get
            {
                return this.textAlign;
            }

            set
            {
                textAlign = value;
            }
        }

        /// <summary>
        /// Defines the kind of decoration to be added to the text. It must be either NONE or BLINK.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcTextDecoration2X3 TextDecoration
        {
            get
            {
                return this.textDecoration;
            }

            set
            {
                textDecoration = value;
            }
        }

        /// <summary>
        /// The amount of space that will be inserted between adjacent characters in a text run.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcSizeSelect2X3 LetterSpacing
        {
            get
            {
                return this.letterSpacing;
            }

            set
            {
                letterSpacing = value;
            }
        }

        /// <summary>
        /// The amount of space that will be inserted between adjacent words in a text run.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcSizeSelect2X3 WordSpacing
        {
            get
            {
                return this.wordSpacing;
            }

            set
            {
                wordSpacing = value;
            }
        }

        /// <summary>
        /// Transformation to be applied to the characters within the text
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcTextTransformation2X3 TextTransform
        {
            get
            {
                return this.textTransform;
            }

            set
            {
                textTransform = value;
            }
        }

        /// <summary>
        /// Height of the individual lines within the text.
        /// 
        /// </summary>
        [EntityAttributeAttribute]
        public IfcSizeSelect2X3 LineHeight
        {
            get
            {
                return this.lineHeight;
            }

            set
            {
                lineHeight = value;
            }
        }
    }
}
