/*
 * Splits a style value list into a start-marker flag, an end-marker flag and one brush length.
 */
using System.Collections.Generic;

internal sealed class LayerFlagsReader : StyleValueBase
{
        private readonly CssLength _brush;
        private readonly bool _hasStartMarker;
        private readonly bool _hasEndMarker;

        private LayerFlagsReader(ValueCodeBase value) : base(value)
        {
                // The value must be a ValueList, or this cast throws InvalidCastException.
                IEnumerator<ValueCodeBase> enumerator = ((ValueList)value).GetEnumerator();
                while (enumerator.MoveNext())
                {
                        // Markers are recognized by reference to the shared CssValueSet instances,
                        // not by comparing their contents.
                        if (ReferenceEquals(CssValues.CssValueSet.StartMarker, enumerator.Current))
                        {
                                _hasStartMarker = true;
                        }
                        else if (ReferenceEquals(CssValues.CssValueSet.EndMarker, enumerator.Current))
                        {
                                _hasEndMarker = true;
                        }
                        else
                        {
                                // Every other item is converted to a CssLength, and a later item
                                // overwrites an earlier one. For [StartMarker, a, b], the brush
                                // comes from b and only the start flag is set.
                                _brush = CssLength.Create(enumerator.Current);
                        }
                }
        }

        internal static LayerFlagsReader Create(ValueCodeBase value)
        {
                return new LayerFlagsReader(value);
        }

        public CssLength GetBrush()
        {
                return _brush;
        }

        public bool HasStartMarker()
        {
                return _hasStartMarker;
        }

        public bool HasEndMarker()
        {
                return _hasEndMarker;
        }
}
