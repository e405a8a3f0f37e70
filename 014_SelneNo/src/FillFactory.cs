using SelneNo;
using System.Collections.Generic;
/// <summary>
/// Creates the default fills.
/// </summary>
[Tag]
sealed class FillFactory
{
    /// <summary>
    /// Defines the default fills for the specified fill kind.
    /// </summary>
    internal static ResourceBase[] BuildFills(FillKind fillType)
    {
        // The fill for the requested kind always comes first, followed by the entries from
        // ValueFactory.
        List<ResourceBase> fills = new List<ResourceBase>();
        fills.Add((ResourceBase)CreateFill(fillType));
        fills.Add((ResourceBase)ValueFactory.CreateFromText(string.Empty));
        fills.AddRange((IEnumerable<ResourceBase>)ValueFactory.CreateDefaultList(0));

        ResourceBase[] result = fills.ToArray();
        
        return result;
    }

    /// <summary>
    /// Creates a new fill of the specified <see cref="FillKind"/>.<br />
    /// Uses a single black color, a gradient or a pattern.
    /// </summary>
    /// <param name="fillType">The fill type.</param>
    /// <returns>A fill</returns>
    /// <exception cref="ResourceException2">When the specified <see cref="FillKind"/> is not known.</exception>
    private static SerializedEntryBase CreateFill(FillKind fillType)
    {
        SerializedEntryBase result;
        // A solid fill is always black here.
        if (fillType == FillKind.Solid)
        {
            result = new ColorDescriptor(Color.Black);
        }
        else if (fillType == FillKind.Gradient)
        {   
            result = new GradientOverlayEffect();
        }
        else if (fillType == FillKind.Pattern)
        {
            // A pattern fill refers to its pattern resource by name and id rather than holding the
            // pattern itself.
            PatternResource patternFill = PatternResource.Create(null);
            result = new PatternFillRecord(patternFill.GetName(), patternFill.GetPatternId());
        }
        else
        {
            throw new ResourceException2(SvgQuavalior.FillType + fillType.ToString() + SvgQuavalior.Unknown);
        }

        return result;
    }
}
