/*
 * Models an HTML A element: href and target live in their own fields, while id goes through the
 * inherited arvi collection. The setter and FromAttributes store null for an href that
 * TextDirectionAlt.bxfi flags. AddChild writes href and target into arvi only when they hold a
 * value worth emitting. CreateWriter reports phrasing only when every child is phrasing, and
 * ValidateChild rejects direct A children and interactive children. The copy method and
 * FromAttributes set the two fields directly, then pass the attribute context to
 * NamedItemCollection2.bebb with href and target named.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Represents HTML A element node
/// </summary>
internal sealed class AnchorElement2 : ElementNode4
{
    #region Const

    /// <summary>
    /// Name of element
    /// </summary>
    public const string TagName = "a";

    #endregion

    #region Fields

    /// <summary>
    /// Holds href attribute value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string href;

    /// <summary>
    /// Holds target attribute value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LinkTarget2 target = LinkTarget2.Self;

    #endregion

    #region Constructors

    public AnchorElement2()
    {
    }

    #endregion

    #region Accessors

    /// <summary>
    /// Gets href attribute value
    /// </summary>
    /// <returns>The address of the linked resource</returns>
    public string Href()
    {
        return this.href;
    }

    /// <summary>
    /// Sets href attribute value
    /// </summary>
    public void Href(string value)
    {
        // A value flagged by bxfi is stored as null, so Href() returns null and AddChild skips
        // writing href.
        if (TextDirectionAlt.bxfi(value))
        {
            this.href = null;
            return;
        }

        this.href = value;
    }

    /// <summary>
    /// Gets target attribute value
    /// </summary>
    /// <returns>Where to display the linked resource</returns>
    public LinkTarget2 LinkTarget()
    {
        return this.target;
    }

    /// <summary>
    /// Sets target attribute value
    /// </summary>
    public void LinkTarget(LinkTarget2 value)
    {
        this.target = value;
    }

    /// <summary>
    /// Gets id attribute value
    /// </summary>
    /// <returns>ID Attribute</returns>
    public string Id()
    {
        return this.arvi.bebb(false);
    }

    /// <summary>
    /// Sets id attribute value
    /// </summary>
    public void Id(string value)
    {
        // Null removes the id entry from arvi rather than storing a null value.
        if (value == null)
        {
            this.arvi.Remove("id");
            return;
        }

        this.arvi.bebc(value);
    }

    #endregion

    #region Methods

    /// <inheritdoc />
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName2()
    {
        return TagName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategories CreateWriter()
    {
        bool isTransparent;

        // With no children the element counts as phrasing, so an empty A yields Flow, Phrasing and
        // Interactive.
        if (CountChildElements() == 0)
        {
            isTransparent = true;
        }
        else
        {
            isTransparent = true;
            // The loop stops at the first child lacking Phrasing. For example, if the second of
            // three children lacks it, the third is never checked and the result is Flow |
            // Interactive.
            foreach (DocumentNode item in GetChildElements())
            {
                if ((item.CreateWriter() & ContentCategories.Phrasing) != ContentCategories.Phrasing)
                {
                    isTransparent = false;
                    break;
                }
            }
        }

        if (isTransparent == false)
        {
            return ContentCategories.Flow | ContentCategories.Interactive;
        }

        return ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Interactive;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategories GetContentCategory()
    {
        // https://html.spec.whatwg.org/multipage/semantics.html#the-a-element
        // There is no explicit category!
        return ContentCategories.None;
    }

    /// <inheritdoc />
    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (Validator.IsNull(childElement))
        {
            throw new ArgumentNullException(nameof(childElement));
        }

        // This check runs before the interactive test, so a child whose direct base type is
        // CitationElement is accepted whatever its categories. A deeper subclass falls through to
        // the later checks.
        if (childElement.GetType().BaseType == typeof(CitationElement))
        {
            return OperationResult.akad;
        }

        // Exact type comparison: only another AnchorElement2 as an immediate child is rejected
        // here, and an A nested further down is not seen by this check.
        if (childElement.GetType() == this.GetType())
        {
            return new OperationResult($"A element cannot be nested inside other parent A element as a immediate child");
        }

        // Interactive is tested before the phrasing/flow rule, so an interactive phrasing child
        // still fails with the interactive message.
        if ((childElement.CreateWriter() & ContentCategories.Interactive) == ContentCategories.Interactive)
        {
            return new OperationResult($"Specified element '{childElement.GetName2().ToUpperInvariant()}' has content category '{childElement.CreateWriter()}', while interactive content is prohibited for the '{TagName}' element");
        }

        if (((childElement.CreateWriter() & ContentCategories.Phrasing) != ContentCategories.Phrasing)
            && ((childElement.CreateWriter() & ContentCategories.Flow) != ContentCategories.Flow))
        {
            return new OperationResult($"Only '{"phrasing and/or flow"}' content is permitted for the '{"A"}' element, while specified element '{childElement.GetName2().ToUpperInvariant()}' has content category '{childElement.CreateWriter()}'");
        }

        return OperationResult.akad;
    }

    /// <inheritdoc />
    protected internal override void AddChild(IStringAttributes attributes)
    {
        // A null href means unset or flagged by bxfi, so nothing is written.
        if (this.href != null)
        {
            this.arvi.bebb("href", this.href);
        }

        // Self is the default and is omitted, unless arvi already holds a target entry, in which
        // case the current value is written even when it is Self.
        if (this.target != LinkTarget2.Self || this.arvi.Contains("target"))
        {
            this.arvi.bebb((IEquatableCssValue)this.target);
        }
    }

    /// <inheritdoc />
    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        // Only href and target are copied as fields; the rest of the context goes through
        // NamedItemCollection2.bebb with those two names passed along.
        var element = new AnchorElement2();
        element.href = this.href;
        element.target = this.target;

        NamedItemCollection2.bebb(this.GetContext(), element.GetContext(), new string[] { "href", "target" });
        return element;
    }

    /// <summary>
    /// Создаёт <see cref="AnchorElement2"/> по коллекции атрибутов.
    /// </summary>
    internal static AnchorElement2 FromAttributes(NamedItemCollection2 attributes)
    {
        var element = new AnchorElement2();

        // A null or empty collection yields an element with a null href and a Self target.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            return element;
        }

        var href = attributes.bebe("href");

        // Uses the same bxfi test as the Href setter, leaving href null when it is flagged.
        if (!TextDirectionAlt.bxfi(href))
        {
            element.href = href;
        }

        LinkTarget2? target = LinkTarget2.TryParse(attributes.bebe("target"));
        // A missing or unparsable target falls back to Self, matching the field's default.
        element.target = target.HasValue ? target.Value : LinkTarget2.Self;

        NamedItemCollection2.bebb(attributes, element.GetContext(), new string[] { "href", "target" });
        return element;
    }

    #endregion
}
