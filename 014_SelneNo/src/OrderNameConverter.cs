/*
 * Converts AggregationKind values to lowercase names and back through four fixed pairs. Both
 * directions throw ArgumentException on input they do not list.
 */
using System;

internal sealed class OrderNameConverter : ValueConverter<AggregationKind>
{
    public override string Encode(AggregationKind value)
    {
        switch (value)
        {
            case AggregationKind.Maximum:
                return "maximum";
            case AggregationKind.Minimum:
                return "minimum";
            case AggregationKind.None:
                return "none";
            case AggregationKind.Sum:
                return "sum";
        }
        // Reached only by an AggregationKind value outside the four listed cases.
        throw new ArgumentException($"{value} has not supported value.");
    }

    public override bool TryParse(string value, out AggregationKind result)
    {
        // Input is lowercased first, so "SUM" and "Sum" both parse to Sum.
        switch (value.ToLower())
        {
            case "maximum":
                result = AggregationKind.Maximum;
                return true;
            case "minimum":
                result = AggregationKind.Minimum;
                return true;
            case "none":
                result = AggregationKind.None;
                return true;
            case "sum":
                result = AggregationKind.Sum;
                return true;
        }
        // An unknown name throws instead of returning false with a default result.
        throw new ArgumentException($"{value} has not supported value.");
    }
}
