using System.Collections.Generic;

/// <summary>
/// Represents a filter that decides whether an item matches.
/// </summary>
internal abstract class ItemFilter
{
    protected ItemFilter()
    {
    }

    /// <summary>
    /// When overridden in derived class returns whether the specified element matches the filter.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns><c>true</c> if the element matches; otherwise <c>false</c>.</returns>
    public abstract bool Matches(IVariantArray element);

    /// <summary>
    /// Creates a filter that matches elements whose rank is in the specified list.
    /// </summary>
    /// <param name="ids">The ranks to match.</param>
    /// <returns>The filter.</returns>
    public static ItemFilter CreateIdFilter(int[] ids)
    {
        return new IdListFilter(ids);
    }

    private sealed class IdListFilter : ItemFilter
    {
        private List<int> ids;

        public IdListFilter(params int[] ids)
        {
            this.ids = new List<int>(ids);
        }

        public override bool Matches(IVariantArray element)
        {
            return ids.IndexOf(element.GetRank()) != -1;
        }
    }
}
