/*
 * Holds a context and a strict flag fixed by the protected constructor, an enabled flag that
 * starts false and can be toggled, and a string-to-string value map in which missing keys read as
 * null.
 */
using System.Collections.Generic;

internal class OptionsBase
{
    protected OptionsBase(ElementKind2 context, bool strict)
    {
        values = new Dictionary<string, string>();
        SetContext(context);
        SetEnabled(false);
        SetStrict(strict);
    }

    public ElementKind2 GetContext()
    {
        return context;
    }

    private void SetContext(ElementKind2 value)
    {
        context = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool IsStrict()
    {
        return strict;
    }

    private void SetStrict(bool value)
    {
        strict = value;
    }

    public string? this[string? key]
    {
        get
        {
            // An absent key yields null rather than throwing, but a null key still throws
            // ArgumentNullException from the dictionary.
            if (!values.ContainsKey(key))
            {
                return null;
            }

            return values[key];
        }
    }

    internal void SetValue(string? key, string? value)
    {
        // A null or empty value deletes an existing entry; for an absent key it is stored as
        // given, so SetValue("a", "") leaves "a" mapped to an empty string.
        if (string.IsNullOrEmpty(value) && values.ContainsKey(key))
        {
            values.Remove(key);
            return;
        }

        values[key] = value;
    }

    private ElementKind2 context;

    private readonly Dictionary<string, string> values;

    private bool enabled;

    private bool strict;
}
