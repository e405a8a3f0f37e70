/*
 * Keeps one PropertyBag5 per BitMode. The default mode is held in its own field from construction,
 * and other modes in an indexed list created on the first SetValue. GetValue falls back to
 * PropertyBag5.Default2 for any mode without a stored value. The links are taken once from the
 * data labels' default-mode children.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds format values by mode.
/// If the value is not specified, then default value is taken.
/// </summary>
internal sealed class PropertyCache
{
    private readonly PropertyBag5 defaultFormat;
    private readonly IList<ChildNode> links;
    private IndexedList<PropertyBag5> formatsByMode;
    private readonly ResolvedStyle dataLabels;

    internal PropertyCache(PropertyBag5 dflFormat, ResolvedStyle dflDataLabels)
    {
        defaultFormat = dflFormat;
        links = dflDataLabels.GetChildren(BitMode.Default);
        dataLabels = dflDataLabels;
    }

    internal static readonly PropertyCache Default = new PropertyCache(PropertyBag5.Default2, new ResolvedStyle());

    internal PropertyBag5 GetValue()
    {
        return defaultFormat;
    }

    internal IList<ChildNode> GetLinks()
    {
        return links;
    }

    /// <summary>
    /// Adds every operand value of each default-mode instruction to the accumulator with that
    /// instruction's options. It then writes the accumulated values into a new sink and returns the
    /// sink's result.
    /// </summary>
    internal PropertyBag5 BuildResult()
    {
        var sink = new RuleSink();
        var accumulator = new PropertyAccumulator();
        foreach (FieldInstruction2 instruction in dataLabels.GetInstructions(BitMode.Default))
        {
            foreach (ChildNode operand in instruction.GetOperands())
            {
                accumulator.Add(instruction.GetOptions(), ValueSource.Default, operand.GetValue());
            }
        }

        accumulator.WriteTo(sink);
        return sink.GetResult();
    }

    internal PropertyBag5 GetValue(BitMode mode)
    {
        PropertyBag5 value;
        if (mode == BitMode.Default)
        {
            value = defaultFormat;
        }
        else if (formatsByMode != null)
        {
            value = formatsByMode[(int)mode];
            if (value == null)
            {
                value = PropertyBag5.Default2;
            }
        }
        else
        {
            value = PropertyBag5.Default2;
        }

        return value;
    }

    /// <summary>
    /// The first write wins: a mode that already holds a value keeps it. Setting BitMode.Default
    /// fills a list slot that GetValue never reads for that mode.
    /// </summary>
    internal void SetValue(BitMode mode, PropertyBag5 value)
    {
        if (formatsByMode == null)
        {
            formatsByMode = new IndexedList<PropertyBag5>();
        }

        if (formatsByMode[(int)mode] == null)
        {
            formatsByMode[(int)mode] = value;
        }
    }
}
