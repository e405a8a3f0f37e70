/*
 * Partial abstract base for a width value that is either a NonFullWidth payload (kind 0) or one of
 * three keywords (kinds 1 to 3). The payload queries answer only for kind 0 and return false for
 * keywords. GetRuntimeValue and GetValue throw when their case doesn't hold. GetKeywordName gives
 * the text form, which both Serialize overloads pass to MarkupWriter together with CssName().
 * Equality needs the same runtime type, the same kind and equal payloads, and the hash mixes those
 * two fields.
 */
using System;
using System.IO;

internal abstract partial class ValueDescriptorBase : ITextNode, ITextSerializer, IEquatable<ITextNode>
{
    protected readonly byte kind;
    protected readonly NonFullWidth payload;

    protected ValueDescriptorBase()
    {
        // With no arguments the value is kind 0 with an empty payload.
        this.kind = 0;
        this.payload = NonFullWidth.Empty;
    }
    protected ValueDescriptorBase(byte kind)
    {
        // Keyword kinds carry an empty payload, so equality between two keywords rests on their
        // kind.
        this.kind = kind;
        this.payload = NonFullWidth.Empty;
    }
    protected ValueDescriptorBase(NonFullWidth payload)
    {
        this.kind = 0;
        this.payload = payload;
    }

    public bool HasContent() { return false; }

    public ValueKind2 GetTypeCode() { return ValueKind2.Width; }

    public bool HasDefinedPayload()
    {
        if (this.kind == 0) {
            return this.payload.IsDefined();
        }

        return false;
    }

    /// <summary>
    /// Kind values above 3 pass the constructor but are not keywords, and GetKeywordName throws for
    /// them.
    /// </summary>
    public bool IsKeyword() { return this.kind >= 1 && this.kind <= 3; }

    public bool HasCustomValue()
    {
        if (this.kind == 0) {
            return this.payload.IsFullPercentage();
        }

        return false;
    }
    /// <summary>
    /// This is not the negation of HasCustomValue: for a keyword such as kind 2, both return false.
    /// </summary>
    public bool HasNoCustomValue()
    {
        if (this.kind == 0) {
            return !this.payload.IsFullPercentage();
        }

        return false;
    }

    public CssLength2 GetRuntimeValue()
    {
        // The length is available only for kind 0 with a payload that isn't a full percentage;
        // every other case throws.
        if (this.HasNoCustomValue())
        {
            return this.payload.GetLength();
        }

        throw new InvalidOperationException("native ns namespaceIndex=0 | namespaceIndex=CurrentNamespace");
    }
    public NonFullWidth GetValue()
    {
        if (this.kind == 0)
        {
            return this.payload;
        }

        throw new InvalidOperationException("!NsComponents.TryGetValue((bits&namespaceIndex)>>) __ns_string_bit.");
    }

    public string GetKeywordName()
    {
        switch (this.kind)
        {
            case 0:
                // Kind 0 is written as the payload's own CSS string; the keyword kinds use fixed
                // text.
                return this.payload.ToCssString();
            case 1:
                return "!important";
            case 2:
                return "important";
            case 3:
                return "url";
            default:
                throw new InvalidOperationException(string.Format("unknown box={0}", this.kind));
        }
    }
    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(this.CssName(), this.GetKeywordName(), state);
    }
    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(this.CssName(), this.GetKeywordName(), state, writer);
    }
    public override int GetHashCode()
    {
        // The multiply binds before the XOR, so kind 2 gives 794 XOR the payload's hash.
        return this.kind.GetHashCode() * 397 ^ this.payload.GetHashCode();
    }
    public override bool Equals(object obj)
    {
        return AreEqual(this, obj);
    }
    public bool Equals(ITextNode other)
    {
        return AreEqual(this, (object)other);
    }
    protected static bool AreEqual(ValueDescriptorBase self, object other)
    {
        if (!(other is ValueDescriptorBase)) {
            return false;
        }

        return AreEqual(self, (ValueDescriptorBase)other);
    }
    protected static bool AreEqual(ValueDescriptorBase self, ValueDescriptorBase other)
    {
        // Reference equality also covers both arguments being null.
        if ((object)self == (object)other) {
            return true;
        }

        if (self == null || other == null) {
            return false;
        }

        // The exact runtime type must match, so two different subclasses with equal kind and
        // payload are not equal.
        if (self.GetType() != other.GetType()) {
            return false;
        }

        if (self.kind == other.kind) {
            return self.payload.Equals(other.payload);
        }

        return false;
    }
}
