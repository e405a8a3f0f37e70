using System.Collections.Generic;
using ZenbeMex.Fonts;
using ZenbeMex.Layout;

/// <remarks>
/// This sealed class is a DTO, which holds the values of <see cref="ChoiceBase" />.
/// </remarks>
/// <threadsafety instance="true" />
internal sealed class AlternateChoice : ChoiceBase
{
    private readonly BigNumber primaryItem;
    private readonly IList<BigNumber> alternateItems;

    /// <summary>
    /// The base always receives true for its flag; the alternates list is stored as given, not
    /// copied.
    /// </summary>
    public AlternateChoice(
        BigNumber first,
        BigNumber second,
        int count,
        IList<BigNumber> alternates,
        BigNumber primary)
        : base(true, first, second, count)
    {
        alternateItems = alternates;
        primaryItem = primary;
    }

    public BigNumber GetPrimaryItem()
    {
        return primaryItem;
    }

    public IList<BigNumber> GetAlternateItems()
    {
        return alternateItems;
    }
}
