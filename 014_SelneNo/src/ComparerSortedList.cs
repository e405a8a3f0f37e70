using System.Collections;

/// <summary>
/// Sorted list with selectable key comparison.
/// </summary>
internal sealed class ComparerSortedList : SortedList
{
    /// <summary>
    /// Create new Sorted List
    /// </summary>
    public ComparerSortedList() : this(true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ComparerSortedList" /> class.
    /// </summary>
    /// <param name="isCaseSensitive">if set to <c>true</c> [is case sensitive].</param>
    public ComparerSortedList(bool isCaseSensitive) : base(isCaseSensitive ? (IComparer)OrdinalStringComparer.Instance : IgnoreCaseStringComparer.Instance)
    {
    }
}
