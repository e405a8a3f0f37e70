using System;
using System.Diagnostics;

internal sealed partial class PageSelector : ChainNode, IPlacedElement, AtRule, CssRule, ICssValue, IEquatable<AtRule>, IEquatable<PageSelector>
{
    /// <summary>
    /// Represents the list of page selectors of the page rule
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PageSelectorList _selectors;

    /// <summary>
    /// Represents the page size of the page rule
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PageSizeValue _size;

    /// <summary>
    /// Represents the declarations of the page rule
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssDeclarationBlock _declarations;

    /// <summary>
    /// Starts with an empty declaration block and an empty selector list, so neither field is null
    /// after this constructor.
    /// </summary>
    public PageSelector()
    {
        _declarations = new CssDeclarationBlock();
        _selectors = new PageSelectorList();
    }

    /// <summary>
    /// The declaration block is stored as given without a null check. The selectors start as an
    /// empty list.
    /// </summary>
    public PageSelector(CssDeclarationBlock declarations)
    {
        _declarations = declarations;
        _selectors = new PageSelectorList();
    }

    internal PageSelector(PageSelectorList selectors, CssDeclarationBlock declarations)
    {
        // Only the selector list is rejected when null. The declaration block is stored as passed.
        if (selectors == null) throw new ArgumentNullException(nameof(selectors));

        _declarations = declarations;
        _selectors = selectors;
    }

    #region IEquatable / Equals

    /// <summary>
    /// All three overloads go through AreEqual, so typed and untyped comparisons give the same
    /// result.
    /// </summary>
    public bool Equals(PageSelector other) => AreEqual(this, other);
    public bool Equals(AtRule other) => AreEqual(this, other);
    public override bool Equals(object other) => AreEqual(this, other);

    #endregion IEquatable / Equals
}
