/*
 * Models a time element whose datetime attribute is held in _value, with any value for which bxfi
 * reports true stored as null. The element accepts no children until a datetime is present, and
 * AddChild writes or removes the datetime attribute in arvi to match _value. Clone and
 * FromAttributes carry the context over through NamedItemCollection2.bebb, naming "datetime".
 */
using System.Diagnostics;

// This class represents the time element defined in the WHATWG HTML standard.
// See https://html.spec.whatwg.org/multipage/text-level-semantics.html#the-time-element
internal sealed partial class TimeElement2 : ElementNode4
{
    public const string TagName = "time";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _value;

    public TimeElement2(string value)
    {
        // The constructor and SetDateTime apply the same rule, so HasDateTime is false both for
        // null and for any value bxfi reports true for.
        if (TextDirectionAlt.bxfi(value))
        {
            _value = null;
            return;
        }

        _value = value;
    }

    public string GetDateTime()
    {
        return _value;
    }

    public void SetDateTime(string value)
    {
        if (TextDirectionAlt.bxfi(value))
        {
            _value = null;
            return;
        }

        _value = value;
    }

    public bool HasDateTime()
    {
        return _value != null;
    }

    public override string GetName2()
    {
        return TagName;
    }

    public override ContentCategories CreateWriter()
    {
        // The element reports Flow and Phrasing here but only Phrasing from GetContentCategory.
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    public override OperationResult ValidateChild<T>(T child)
    {
        // Children are refused while no datetime is set; once one is set, the base checks decide.
        if (!HasDateTime())
        {
            return new OperationResult(string.Format("Cannot add a '{0}' element with content category '{1}' as a child, because this TIME element has no value for the 'datetime' attribute", child.GetName2().ToUpperInvariant(), child.CreateWriter()));
        }

        return base.ValidateChild(child);
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
        // A null _value removes the attribute, so no empty datetime attribute is left behind.
        if (_value != null)
        {
            arvi.bebb("datetime", _value);
        }
        else
        {
            this.arvi.Remove("datetime");
        }
    }

    public override DocumentNode Clone()
    {
        var clone = new TimeElement2(_value);
        NamedItemCollection2.bebb(GetContext(), clone.GetContext(), new string[] { "datetime" });

        return clone;
    }

    internal static TimeElement2 FromAttributes(NamedItemCollection2 attributes)
    {
        var timeElement = new TimeElement2();
        // A null or empty collection returns an element with no datetime.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            return timeElement;
        }

        var value = attributes.bebe("datetime");
        timeElement.SetDateTime(value);
        NamedItemCollection2.bebb(attributes, timeElement.GetContext(), new string[] { "datetime" });
        return timeElement;
    }
}
