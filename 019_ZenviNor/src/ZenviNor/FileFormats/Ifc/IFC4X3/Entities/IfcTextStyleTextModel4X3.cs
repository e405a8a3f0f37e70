using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextStyleTextModel4X3 : IfcPresentationItem4X3
    {

        IfcType.IfcSizeSelect4X3 _textIndent;
        [EntityAttribute]
        public IfcType.IfcSizeSelect4X3 TextIndent
        {
            get
            {
                return _textIndent;
            }
            set
            {
                _textIndent = value;
            }
        }
        IfcType.IfcTextAlignment4X3 _textAlign;
        [EntityAttribute]
        public IfcType.IfcTextAlignment4X3 TextAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                _textAlign = value;
            }
        }
        IfcType.IfcTextDecoration4X3 _textDecoration;
        [EntityAttribute]
        public IfcType.IfcTextDecoration4X3 TextDecoration
        {
            get
            {
                return _textDecoration;
            }
            set
            {
                _textDecoration = value;
            }
        }
        IfcType.IfcSizeSelect4X3 _letterSpacing;
        [EntityAttribute]
        public IfcType.IfcSizeSelect4X3 LetterSpacing
        {
            get
            {
                return _letterSpacing;
            }
            set
            {
                _letterSpacing = value;
            }
        }
        IfcType.IfcSizeSelect4X3 _wordSpacing;
        [EntityAttribute]
        public IfcType.IfcSizeSelect4X3 WordSpacing
        {
            get
            {
                return _wordSpacing;
            }
            set
            {
                _wordSpacing = value;
            }
        }
        IfcType.IfcTextTransformation4X3 _textTransform;
        [EntityAttribute]
        public IfcType.IfcTextTransformation4X3 TextTransform
        {
            get
            {
                return _textTransform;
            }
            set
            {
                _textTransform = value;
            }
        }
        IfcType.IfcSizeSelect4X3 _lineHeight;
        [EntityAttribute]
        public IfcType.IfcSizeSelect4X3 LineHeight
        {
            get
            {
                return _lineHeight;
            }
            set
            {
                _lineHeight = value;
            }
        }
    }
}
