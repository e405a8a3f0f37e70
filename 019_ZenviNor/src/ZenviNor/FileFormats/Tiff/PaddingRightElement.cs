/*
 * Parser entry for the padding-right style property. It gives the keyword, a non-constant flag and
 * a default value, and CreateExpression parses through the base class. When the parsed value is a
 * UnitDimension or LengthValue, it is checked before being returned.
 */
namespace ZenviNor.FileFormats.Tiff
{
    using ZenviNor.Extensions;
    
    internal sealed class PaddingRightElement : FallbackTokenParser
    {
        [System.Runtime.CompilerServices.SpecialName]
        public override string Keyword()
        {
            return ResourceStrings2.GetString(-923513108);
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public override CssProperty GetValueType()
        {
            return CssProperty.PaddingRight;
        }
        
        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsConstant()
        {
            return false;
        }
        
        public override CodedValue CreateDefault()
        {
            return StyleCatalog.Primitives2.fjrr;
        }
        
        public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
        {
            CodedValue value = base.CreateExpression(accessor, resolver);
            UnsupportedRecordBase record = value as UnsupportedRecordBase;
            if (record != null)
            {
                if (record is UnitDimension || record is LengthValue)
                {
                    // The value is rejected with an error naming the record when
                    // __n8139752b8cdeda437e5428d6 on its GetCode2 value is below zero; all other
                    // values pass unchanged.
                    if (record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0)
                    {
                        throw CharTables.CreateValueError(record.BuildName());
                    }
                }
            }
            
            return value;
        }
    }
}
