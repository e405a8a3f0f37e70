using System;
using System.IO;

/// <summary>
/// kind 0 is a literal that holds content. Kinds 1 to 3 are keywords with fixed text. Any other
/// kind throws when its text is read.
/// </summary>
internal abstract class ComputedValue : ITextNode, ITextSerializer, IEquatable<ITextNode>
{
    #region public properties

    public bool HasContent() =>
        false;

    public ValueKind2 GetCssName() =>
        ValueKind2.Computed;

    /// <summary>
    /// Only literals delegate to the content. Keywords always report false.
    /// </summary>
    public bool IsUnbounded()
    {
        if (this.kind == 0)
        {
            return this.content.IsUnbounded();
        }

        return false;
    }

    public bool IsKeyword() =>
        this.kind > 0;

    /// <summary>
    /// Gets a value indicating whether this instance holds a literal value.
    /// </summary>
    public bool IsLiteral() =>
        this.kind == 0;

    /// <summary>
    /// Keywords have no meaningful content, so asking for it throws InvalidOperationException.
    /// </summary>
    public ValueRange RequireContent()
    {
        if (!this.IsLiteral())
        {
            throw new InvalidOperationException(StringTable.Lookup(678579832));
        }

        return this.content;
    }

    /// <summary>
    /// Gets the text of the value.
    /// </summary>
    /// <returns>The text of the value.</returns>
    public string GetText()
    {
        switch (this.kind)
        {
            case 0:
                return this.content.ToText();

            case 1:
                return StringTable.Lookup(678468093);

            case 2:
                return StringTable.Lookup(678468047);

            case 3:
                return StringTable.Lookup(678467897);

            default:
                // The constructor does not check kind, so an out-of-range value surfaces only
                // here.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), this.kind));
        }
    }

    #endregion public properties

    #region Serialisation

    /// <summary>
    /// Returns this instance as a string.
    /// </summary>
    /// <returns>A <see cref="System.String"/> value.</returns>
    public string Serialize(LayoutState options)
    {
        return MarkupWriter.RenderTag(this.GetCssName(), this.GetText(), options);
    }

    /// <summary>
    /// Writes this instance as a string.
    /// </summary>
    /// <param name="options">
    /// The options for the serialiser.
    /// </param>
    /// <param name="output">
    /// The <see cref="TextWriter"/> to
    /// which to output the serialised data.
    /// </param>
    public void Serialize(LayoutState options, TextWriter output)
    {
        MarkupWriter.WriteTag(this.GetCssName(), this.GetText(), options, output);
    }

    #endregion Serialisation

    #region Protected/Internal (In-Assembly) Members

    protected readonly byte kind;

    protected readonly ValueRange content;

    /// <summary>
    /// The default is a literal holding ValueRange.Empty.
    /// </summary>
    protected ComputedValue()
    {
        this.kind = 0;
        this.content = ValueRange.Empty;
    }

    /// <summary>
    /// Initialises a new instance of the <see cref="ComputedValue"/> class.
    /// </summary>
    /// <param name="kind">
    /// The kind of value.
    /// </param>
    /// <param name="value">
    /// The content of the value.
    /// </param>
    protected ComputedValue(byte kind, ValueRange value)
    {
        this.kind = kind;
        this.content = value;
    }

    protected abstract bool EqualsBase(ComputedValue other);

    #endregion Protected/Internal (In-Assembly) Members

    #region Equality

    public abstract override bool Equals(object other);

    public abstract bool Equals(ITextNode other);

    /// <summary>
    /// Example: kind 2 with content hash h gives 794 ^ h. Equal values share kind and content, so
    /// they hash alike.
    /// </summary>
    public override int GetHashCode() =>
        (int)this.kind * 397 ^ this.content.GetHashCode();

    protected static bool ValuesEqual(ComputedValue settings, object obj)
    {
        if (!(obj is ComputedValue))
        {
            return false;
        }

        return ValuesEqual(settings, (ComputedValue)obj);
    }

    /// <summary>
    /// Same reference, then null, then exact runtime type: a subclass never equals its base. Kind
    /// and content must then both match.
    /// </summary>
    protected static bool ValuesEqual(ComputedValue settings, ComputedValue obj)
    {
        if ((object)settings == (object)obj)
        {
            return true;
        }

        if ((object)settings == null || (object)obj == null)
        {
            return false;
        }

        if (settings.GetType() != obj.GetType())
        {
            return false;
        }

        if (settings.kind == obj.kind)
        {
            return settings.content.Equals(obj.content);
        }

        return false;
    }

    #endregion Equality
}
