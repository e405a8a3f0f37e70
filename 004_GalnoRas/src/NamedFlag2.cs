/*
 * Holds a named on/off flag that renders as the name followed by the quoted name when enabled, and
 * as nothing when disabled. The name is fixed at construction, but the enabled state can be
 * changed from text. Equality compares the name case-insensitively together with the enabled
 * state. The hash uses only the name, with the same comparer, so equal flags always hash alike.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class NamedFlag2 : IEquatableCssValue, ICssValue, IEquatable<IEquatableCssValue>, IEquatable<NamedFlag2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool enabled;

    public NamedFlag2(string name, bool enabled)
    {
        if (TextDirectionAlt.bxfi(name))
        {
            throw new ArgumentException("Name cannot be NULL, empty or whitespaces", "name");
        }

        this.name = name;
        this.SetEnabled(enabled);
    }

    public string GetValueText() => this.name;

    public bool IsEnabled() => this.enabled;

    private void SetEnabled(bool enabled) => this.enabled = enabled;

    /// <summary>
    /// Returns an empty string, not null, when the flag is disabled.
    /// </summary>
    public string GetActiveValueText() => this.IsEnabled() ? this.name : string.Empty;

    public void SetEnabledFromText(string text)
    {
        // The text "false" or "0", in any case, disables the flag, as does text rejected by the
        // check the constructor applies to names. Any other text, such as "yes" or "2", enables
        // it.
        if (TextDirectionAlt.bxfi(text) || text.Equals("false", StringComparison.OrdinalIgnoreCase) || text.Equals("0", StringComparison.OrdinalIgnoreCase))
        {
            this.SetEnabled(false);
            return;
        }

        this.SetEnabled(true);
    }

    public string ToCssString(IStringAttributes attributes)
    {
        if (!this.IsEnabled())
        {
            return string.Empty;
        }

        // Argument 0 is the name and argument 1 is the opening quote, and each is used twice. The
        // name "checked" with the quote '"' gives checked = "checked". No closing quote is read,
        // so the opening quote also ends the value.
        return string.Format("{0} = {1}{0}{1}", this.GetValueText(), (char)attributes.GetOpeningQuote());
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        if (this.IsEnabled())
        {
            writer.Write("{0} = {1}{0}{1}", this.GetValueText(), (char)attributes.GetOpeningQuote());
        }
    }

    public bool Equals(NamedFlag2 other) => AreEqual(this, other);

    bool IEquatable<IEquatableCssValue>.Equals(IEquatableCssValue other)
    {
        var flag = other as NamedFlag2;
        // Any other IEquatableCssValue type compares unequal.
        return flag != null && this.Equals(flag);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The class is sealed, so this exact type check rejects every other type.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return AreEqual((NamedFlag2)obj, this);
    }

    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(this.name);

    private static bool AreEqual(NamedFlag2 left, NamedFlag2 right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return false;
        }

        // Because enabled can change, SetEnabledFromText can change whether two flags are equal,
        // but it never changes their hash.
        return left.name.Equals(right.name, StringComparison.OrdinalIgnoreCase) && left.IsEnabled() == right.IsEnabled();
    }

    public static bool operator ==(NamedFlag2 left, NamedFlag2 right) => AreEqual(left, right);

    public static bool operator !=(NamedFlag2 left, NamedFlag2 right) => !AreEqual(left, right);
}
