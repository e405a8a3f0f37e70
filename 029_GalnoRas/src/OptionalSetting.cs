/*
 * Holds a named CSS setting with an on/off state. The name is fixed at construction and must not
 * be blank. The state is set by the constructor and later by ApplyOption, and WriteCss outputs the
 * setting only while it is on.
 */
using System;
using System.IO;

internal sealed class OptionalSetting : ICssNode, IEquatable<ICssNode>, IEquatable<OptionalSetting>
{
    private readonly string _name;
    private bool _active;

    public OptionalSetting(string name, bool active)
    {
        if (TextFlow.IsNullOrBlank(name))
        {
            // A blank name is rejected with an ArgumentException built from looked-up message and
            // parameter texts.
            throw new ArgumentException(StringTable.Lookup(678605929), StringTable.Lookup(678605913));
        }
        _name = name;
        SetActive(active);
    }

    public string ToCss()
    {
        return _name;
    }

    public bool IsActive()
    {
        return _active;
    }

    private void SetActive(bool active)
    {
        _active = active;
    }

    public string ActiveText
    {
        get
        {
            if (IsActive())
            {
                return _name;
            }
            return string.Empty;
        }
    }

    public void ApplyOption(string value)
    {
        // Blank text, or either of the two looked-up words compared ignoring case, switches the
        // setting off; any other text switches it on.
        if (TextFlow.IsNullOrBlank(value)
            || value.Equals(StringTable.Lookup(678605910), StringComparison.OrdinalIgnoreCase)
            || value.Equals(StringTable.Lookup(678440062), StringComparison.OrdinalIgnoreCase))
        {
            SetActive(false);
            return;
        }
        SetActive(true);
    }

    public void WriteCss(RenderSettings settings, TextWriter writer)
    {
        if (IsActive())
        {
            CssWriterHelper.Write(this, settings, writer);
        }
    }

    public bool Equals(OptionalSetting other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<ICssNode>.Equals(ICssNode other)
    {
        return other is OptionalSetting && Equals((OptionalSetting)other);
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
        // Only an object of exactly this type can be equal, so a derived or unrelated type returns
        // false here.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return AreEqual((OptionalSetting)obj, this);
    }

    public override int GetHashCode()
    {
        // The hash uses only the name, ignoring case. It stays the same when ApplyOption changes
        // the state and agrees with AreEqual.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(_name);
    }

    private static bool AreEqual(OptionalSetting left, OptionalSetting right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(left, null))
        {
            return false;
        }
        if (ReferenceEquals(right, null))
        {
            return false;
        }
        // Names compare ignoring case and states must match: "Foo" on equals "FOO" on, but not
        // "foo" off.
        return left._name.Equals(right._name, StringComparison.OrdinalIgnoreCase) && left.IsActive() == right.IsActive();
    }

    public static bool operator ==(OptionalSetting left, OptionalSetting right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(OptionalSetting left, OptionalSetting right)
    {
        return !AreEqual(left, right);
    }
}
