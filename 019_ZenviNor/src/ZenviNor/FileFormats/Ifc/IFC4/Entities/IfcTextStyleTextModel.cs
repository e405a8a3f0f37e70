using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Contains all information defining the style for text elements.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextStyleTextModel : IfcPresentationItem
    {

        #region backing fields
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect textIndent;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTextAlignment textAlign;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTextDecoration textDecoration;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect letterSpacing;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect wordSpacing;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTextTransformation textTransform;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect lineHeight;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect TextIndent
        {
            get {return this.textIndent;}
            set {this.textIndent = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTextAlignment TextAlign
        {
            get {return this.textAlign;}
            set {this.textAlign = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTextDecoration TextDecoration
        {
            get {return this.textDecoration;}
            set {this.textDecoration = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect LetterSpacing
        {
            get {return this.letterSpacing;}
            set {this.letterSpacing = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect WordSpacing
        {
            get {return this.wordSpacing;}
            set {this.wordSpacing = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTextTransformation TextTransform
        {
            get {return this.textTransform;}
            set {this.textTransform = value;}
        }

        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSizeSelect LineHeight
        {
            get {return this.lineHeight;}
            set {this.lineHeight = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
