/*
 * Describes one named parameter: its name comes from StringDecoder, its range is PitchRange, it is
 * always enabled and it falls back to bvij. ResolveKind accepts only bvie or a LineStyleBase whose
 * GetCode2 is 1. ValidatePercentage keeps a value from 0 to 100 and otherwise substitutes bvij.
 */
namespace SelneNo
{
    internal sealed partial class SampleRangeParameter : NullAwareKindResolver
    {
        /// <summary>
        /// Returns the unique name of the parameter
        /// </summary>
        /// <returns>The unique name of the parameter</returns>
        public override string Name()
        {
            return StringDecoder.DecodeString(312702627);
        }

        /// <summary>
        /// Returns the range of checked values
        /// </summary>
        /// <returns>The range of checked values</returns>
        public override CssProperty ValueRange()
        {
            return CssProperty.PitchRange;
        }

        public override bool IsEnabled()
        {
            return true;
        }

        public override ValueBase FallbackValue()
        {
            return ValueCatalog.StandardProperties.bvij;
        }

        public override ValueBase ResolveKind(Context2 context, ParseContext loadContext)
        {
            ValueBase result = base.ResolveKind(context, loadContext);
            if (ReferenceEquals(result, ValueCatalog.StandardProperties.bvie))
            {
                return result;
            }

            // Any other result must be a LineStyleBase or the cast throws InvalidCastException; a
            // code other than 1 throws the exception that csdg builds from its text.
            LineStyleBase lineStyle = (LineStyleBase)result;
            if (lineStyle.GetCode2() != 1)
            {
                throw csdg(lineStyle.ToString());
            }

            return result;
        }

        public override ValueBase ValidatePercentage(IDocumentContainer container, ParseContext loadContext, string name, ItemTable items, ValueBase parameter, int depth)
        {
            if (parameter == null)
            {
                return base.ValidatePercentage(container, loadContext, name, items, parameter, depth);
            }

            UnsupportedDataReader valueReader = (UnsupportedDataReader)parameter;
            float val = valueReader.GetFloatValue(1);
            // Both ends are allowed: 100 is kept, while 150 or -1 becomes bvij.
            if (val < 0 || val > 100)
            {
                return ValueCatalog.StandardProperties.bvij;
            }

            return valueReader;
        }
    }
}
