using System.Collections.Generic;

/// <summary>
/// Produces a human readable string representation for tags that hold multiple values.
/// </summary>
[Label]
internal sealed class DirectionFormatter : TransformedColorSpec
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DirectionFormatter"/> class.
    /// </summary>
    public DirectionFormatter()
    {
    }

    private static readonly Dictionary<int, DirectionTextFunc> directionTexts
        = new Dictionary<int, DirectionTextFunc>
        {
            {
                0,
                s
                => {
                    return s == Direction2.Forward ? "Row 0 top, column 0 left (upper left)" : "Row 0 bottom, column 0 right (bottom right)";
                }
            }, 
            {
                1,
                s =>
                {
                    return s == Direction2.Forward ? "Row 0 left, column 0 top (diagonal)" : "Row 0 right, column 0 bottom (diagonal1)";
                }
            }, 
            {
                2,
                s =>
                {
                    return s == Direction2.Forward ? "Row 0 bottom, column 0 left (lower left)" : "Row 0 top, column 0 right (upper right)";
                }
            }
        };

    /// <summary>
    /// Translates multiple value tag to human readable form.
    /// </summary>
    /// <param name="dis">The display format.</param>
    /// <param name="orvs">The original values.</param>
    /// <returns>Result of translation.</returns>
    protected override string AppendValues(string dis, List<object> orvs)
    {
        int directionIndex = 0;
        foreach (object value in orvs)
        {
            string text = null;
            try
            {
                text = value is Direction2
                    ? directionTexts[directionIndex++](
                        (Direction2)value)
                    : FormatValue(value);
            }
            catch (System.Exception )
            {
            }

            if (!string.IsNullOrEmpty(text))
            {
                dis += string.Format(" {0}", text);
            }
        }

        return dis;
    }

    private delegate string DirectionTextFunc(Direction2 p);
}
