/*
 * Holds one CSS property value plus an important flag. The value is either a CSS-wide keyword
 * (Initial, Inherit, Unset, Revert or RevertLayer) or a concrete value of type T0. HasLevel tells
 * which case applies, and GetInnerValue refuses to return the value while a keyword is set.
 * Equality and hashing look only at the keyword and the flag when a keyword is set, and at the
 * value otherwise. Serialization lets a self-serializing value write itself; any other value is
 * written as a tag with the property name, the CSS text and the important flag.
 */
using System;
using System.IO;

internal sealed partial class FlaggedValue<T0> : ITextNode, ITextSerializer, IEquatable<ITextNode> where T0 : ICssValue
{
    private readonly CssProperty property;
    private readonly T0 value;
    private readonly CssWideKeyword keyword;
    private bool important;

    public FlaggedValue(CssWideKeyword keyword, bool important)
    {
        // A keyword of zero means no keyword, which this constructor cannot represent, so it
        // throws ArgumentOutOfRangeException.
        if (keyword == 0)
            throw new ArgumentOutOfRangeException(StringTable.Get(678467998));
        // The property is looked up from the value type, so every instance built this way for the
        // same T0 gets the same property.
        this.property = TypeRegistry.GetProperty(typeof(T0));
        this.keyword = keyword;
        this.important = important;
        this.value = default(T0);
    }

    public FlaggedValue(CssProperty property, CssWideKeyword keyword, bool important)
    {
        if (keyword == 0)
            throw new ArgumentOutOfRangeException(StringTable.Get(678468075));
        this.property = property;
        this.keyword = keyword;
        this.important = important;
        this.value = default(T0);
    }

    /// <summary>
    /// One shared instance per keyword, none of them marked important.
    /// </summary>
    public static readonly FlaggedValue<T0> Level1 = new FlaggedValue<T0>(CssWideKeyword.Initial, false);
    public static readonly FlaggedValue<T0> Level2 = new FlaggedValue<T0>(CssWideKeyword.Inherit, false);
    public static readonly FlaggedValue<T0> Level3 = new FlaggedValue<T0>(CssWideKeyword.Unset, false);
    public static readonly FlaggedValue<T0> Level4 = new FlaggedValue<T0>(CssWideKeyword.Revert, false);
    public static readonly FlaggedValue<T0> Level5 = new FlaggedValue<T0>(CssWideKeyword.RevertLayer, false);

    public bool HasLevel() => this.keyword != 0;

    public CssWideKeyword GetLevel() => this.keyword;

    public CssProperty GetCategory() => this.property;

    public string GetName() => this.property.GetName();

    public bool IsImportant() => this.important;

    public void SetImportant(bool value) => this.important = value;

    public T0 GetInnerValue()
    {
        // A keyword instance holds no real value, so asking for it throws
        // InvalidOperationException naming the property and the keyword.
        if (this.HasLevel())
            throw new InvalidOperationException(string.Format(StringTable.Get(678467893), (object)this.GetName(), (object)this.keyword));
        return this.value;
    }

    public ValueKind2 GetKind() => this.property.GetKind();

    bool IEquatable<ITextNode>.Equals(ITextNode node)
    {
        if ((object)this == (object)node)
            return true;
        if (node == null)
            return false;
        FlaggedValue<T0> other = (object)node as FlaggedValue<T0>;
        if ((object)other == null)
            return false;
        if ((int)this.keyword != (int)other.keyword)
            return false;
        if (this.important != other.important)
            return false;
        // Once the keywords match and are non-zero, the stored values play no part and the nodes
        // count as equal.
        if ((byte)keyword != 0)
            return true;
        T0 value = this.value;
        T0 otherValue = other.value;
        // The runtime types must match before Equals is asked about the values.
        if (value.GetType() != otherValue.GetType())
            return false;
        return value.Equals(otherValue);
    }

    public static bool AreEqual(FlaggedValue<T0> left, ITextNode right)
    {
        if ((object)left == (object)right)
            return true;
        if ((object)left == null || right == null)
            return false;
        FlaggedValue<T0> other = right as FlaggedValue<T0>;
        if ((object)other == null)
            return false;
        if ((int)left.keyword != (int)other.keyword)
            return false;
        if (left.important != other.important)
            return false;
        if ((byte)left.keyword != 0)
            return true;
        var leftValue = left.value;
        var rightValue = other.value;
        if (leftValue.GetType() != rightValue.GetType())
            return false;
        return leftValue.Equals(rightValue);
    }

    public static bool operator ==(FlaggedValue<T0> left, FlaggedValue<T0> right) => FlaggedValue<T0>.AreEqual(left, right);

    public static bool operator !=(FlaggedValue<T0> left, FlaggedValue<T0> right) => !FlaggedValue<T0>.AreEqual(left, right);

    public override bool Equals(object obj) => FlaggedValue<T0>.AreEqual(this, obj as ITextNode);

    /// <summary>
    /// Keyword instances hash as the keyword's number XOR a fixed constant, so all instances with
    /// the same keyword share a hash; this agrees with equality ignoring the value for them.
    /// </summary>
    public override int GetHashCode() => this.HasLevel() ? (int)this.keyword ^ 111222333 : this.value.GetHashCode();

    public string Serialize(LayoutState state)
    {
        // The builder is rented from StringBuilderPool and handed to ReturnBuilder after the
        // writer is flushed and closed; what ReturnBuilder gives back is the serialized text.
        var builder = StringBuilderPool.RentBuilder();
        using (var writer = new StringWriter(builder))
        {
            this.Serialize(state, writer);
            writer.Flush();
        }
        return StringBuilderPool.ReturnBuilder(builder);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        // A value that can serialize itself writes its own output, and this method then adds no
        // important flag of its own.
        if (this.value is ITextSerializer serializer)
            serializer.Serialize(state, writer);
        else
            MarkupWriter.WriteTagFlagged(this.GetName(), this.GetCssValue(), this.important, state, writer);
    }
}
