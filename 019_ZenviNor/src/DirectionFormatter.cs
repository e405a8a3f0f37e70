/*
 * Appends formatted values to a text: each TraversalOrder value becomes a label through one of
 * three selectors, and any other value goes through FormatValue. Each selector maps Forward to one
 * resource string and any other order to another. A label therefore depends on both the value and
 * its position among the TraversalOrder values.
 */
using System;
using System.Collections.Generic;

internal sealed class DirectionFormatter : TransformBlock
{
    private static readonly System.Collections.Generic.Dictionary<Int32, DirectionFormatter.DirectionSelector> selectors = new System.Collections.Generic.Dictionary<Int32, DirectionFormatter.DirectionSelector>
        {
            {0, new DirectionFormatter.DirectionSelector(order => (order == TraversalOrder.Forward ? ResourceStrings2.GetString(-923330770) : ResourceStrings2.GetString(-923309066)))},
            {1, new DirectionFormatter.DirectionSelector(DirectionFormatter.DirectionLabels.Instance.ForwardLabel)},
            {2, new DirectionFormatter.DirectionSelector(DirectionFormatter.DirectionLabels.Instance.BackwardLabel)},
        };

    protected override System.String AppendFormattedValues(System.String text, System.Collections.Generic.List<System.Object> values)
    {
        System.Object item = default;
        System.Int32 index = 0;
        foreach (System.Object value in values)
        {
            item = value;
            System.String formatted = null;
            try
            {
                // The selector key counts only TraversalOrder values: the first uses key 0, the
                // second 1 and the third 2. A fourth has no key, so the lookup exception is
                // swallowed and that value is left out.
                formatted = item is TraversalOrder ? DirectionFormatter.selectors[index++]((TraversalOrder)item) : this.FormatValue(item);
            }
            catch (System.Exception)
            {
            }

            // Null or empty results, including those after a swallowed exception, add nothing to
            // the text.
            if (!(System.String.IsNullOrEmpty(formatted)))
            {
                text += System.String.Format(ResourceStrings2.GetString(-923309554), formatted);
            }
        }

        return text;
    }

    [System.Serializable]
    private sealed class DirectionLabels
    {
        public static readonly DirectionFormatter.DirectionLabels Instance = new DirectionFormatter.DirectionLabels();

        internal System.String ForwardLabel(TraversalOrder order)
        {
            return order == TraversalOrder.Forward ? ResourceStrings2.GetString(-923330754) : ResourceStrings2.GetString(-923309063);
        }

        internal System.String BackwardLabel(TraversalOrder order)
        {
            return order == TraversalOrder.Forward ? ResourceStrings2.GetString(-923330803) : ResourceStrings2.GetString(-923309109);
        }
    }

    private delegate System.String DirectionSelector(TraversalOrder p0);
}
