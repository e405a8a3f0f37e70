using System.CodeDom.Compiler;
using System.Linq;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextStyleFontModel4X3 : IfcPreDefinedTextFont4X3, IIfcStringEntity, IEntityModel, INamedEntity, IDefinedEntity, IIfcEntity, IDrawingEntity
    {

        IfcCollection<IfcType.IfcTextFontName4X3> _fontFamily;
        IfcCollection<string> IIfcStringEntity.GetStringValues()
        { return FontFamily == null ? null : FontFamily.Select<string>(a => a.Value); }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcType.IfcTextFontName4X3))]
        public IfcCollection<IfcType.IfcTextFontName4X3> FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
            }
        }
        IfcType.IfcFontStyle4X3 _fontStyle;
        string IIfcStringEntity.GetStringValue()
        { return FontStyle == null ? null : FontStyle.Value; }
        bool IIfcStringEntity.TryGetNumber(out double _value)
        {
            _value = 0;
            if (FontSize != null && FontSize.Value is IfcType.IfcPositiveLengthMeasure4X3)
            {
                _value = ((IfcType.IfcPositiveLengthMeasure4X3)FontSize.Value).Value.Value;
                return true;
            }
            return false;
        }
        [EntityAttribute]
        public IfcType.IfcFontStyle4X3 FontStyle
        {
            get
            {
                return _fontStyle;
            }
            set
            {
                _fontStyle = value;
            }
        }
        IfcType.IfcFontVariant4X3 _fontVariant;
        [EntityAttribute]
        public IfcType.IfcFontVariant4X3 FontVariant
        {
            get
            {
                return _fontVariant;
            }
            set
            {
                _fontVariant = value;
            }
        }
        IfcType.IfcFontWeight4X3 _fontWeight;
        [EntityAttribute]
        public IfcType.IfcFontWeight4X3 FontWeight
        {
            get
            {
                return _fontWeight;
            }
            set
            {
                _fontWeight = value;
            }
        }
        IfcType.IfcSizeSelect4X3 _fontSize;
        [EntityAttribute]
        public IfcType.IfcSizeSelect4X3 FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }
    }
}
