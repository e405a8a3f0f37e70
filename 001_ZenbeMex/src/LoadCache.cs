/*
 * Resolves a ValueBinding from a string. It searches the bindings built from a supplied StringMap
 * first and then a fixed built-in list of 52 bindings. Matching is done on each binding's value,
 * not its key.
 */
using System.Collections.Generic;

/// <summary>
/// Finds value bindings by name, first in a supplied map and then in a built-in list.
/// </summary>
internal sealed class LoadCache
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LoadCache"/> class.
    /// </summary>
    internal LoadCache(StringMap cultures)
    {
        // The array is sized from GetCount(), so the cursor must yield exactly that many entries.
        // More entries throw IndexOutOfRangeException. Fewer entries leave null slots, which make
        // FindEntry throw NullReferenceException when it reaches them.
        m_supportedLanguages = new ValueBinding[cultures.GetCount()];
        int i = 0;
        StringMap.EntryCursor enumerator = cultures.GetCursor();
        while (enumerator.MoveNext())
        {
            // Map entries keep the cursor's order, and that order decides which entry wins when
            // two share a value.
            m_supportedLanguages[i++] = new ValueBinding(enumerator.GetKey(), enumerator.GetValue(), true);
        }
    }

    /// <summary>
    /// The capacity equals the 52 initializers, so the list never regrows. Some entries use the
    /// same lookup for key and value, so their key and value strings are equal.
    /// </summary>
    private static readonly List<ValueBinding> s_unsupportedLanguages =
        new List<ValueBinding>(52)
    {
        new ValueBinding(StringTable2.Lookup(-2076963929), StringTable2.Lookup(-2076963896), true),
        new ValueBinding(StringTable2.Lookup(-2076963850), StringTable2.Lookup(-2076964321), true),
        new ValueBinding(StringTable2.Lookup(-2076964351), StringTable2.Lookup(-2076964310), true),
        new ValueBinding(StringTable2.Lookup(-2076964258), StringTable2.Lookup(-2076964281), true),
        new ValueBinding(StringTable2.Lookup(-2076964242), StringTable2.Lookup(-2076964201), true),
        new ValueBinding(StringTable2.Lookup(-2076964164), StringTable2.Lookup(-2076910145), true),
        new ValueBinding(StringTable2.Lookup(-2076964187), StringTable2.Lookup(-2076964146), true),
        new ValueBinding(StringTable2.Lookup(-2076964099), StringTable2.Lookup(-2076964122), true),
        new ValueBinding(StringTable2.Lookup(-2076963570), StringTable2.Lookup(-2076963529), true),
        new ValueBinding(StringTable2.Lookup(-2076963548), StringTable2.Lookup(-2076963507), true),
        new ValueBinding(StringTable2.Lookup(-2076963458), StringTable2.Lookup(-2076963481), true),
        new ValueBinding(StringTable2.Lookup(-2076963445), StringTable2.Lookup(-2076963396), true),
        new ValueBinding(StringTable2.Lookup(-2076963367), StringTable2.Lookup(-2076963390), true),
        new ValueBinding(StringTable2.Lookup(-2076963340), StringTable2.Lookup(-2076963811), true),
        new ValueBinding(StringTable2.Lookup(-2076963826), StringTable2.Lookup(-2076963785), true),
        new ValueBinding(StringTable2.Lookup(-2076963749), StringTable2.Lookup(-2076963764), true),
        new ValueBinding(StringTable2.Lookup(-2076963735), StringTable2.Lookup(-2076963694), true),
        new ValueBinding(StringTable2.Lookup(-2076963708), StringTable2.Lookup(-2076963667), true),
        new ValueBinding(StringTable2.Lookup(-2076963634), StringTable2.Lookup(-2076963593), true),
        new ValueBinding(StringTable2.Lookup(-2076963615), StringTable2.Lookup(-2076912810), true),
        new ValueBinding(StringTable2.Lookup(-2076963062), StringTable2.Lookup(-2076963021), true),
        new ValueBinding(StringTable2.Lookup(-2076963040), StringTable2.Lookup(-2076962999), true),
        new ValueBinding(StringTable2.Lookup(-2076962953), StringTable2.Lookup(-2076962920), true),
        new ValueBinding(StringTable2.Lookup(-2076962941), StringTable2.Lookup(-2076962941), true),
        new ValueBinding(StringTable2.Lookup(-2076962892), StringTable2.Lookup(-2076962851), true),
        new ValueBinding(StringTable2.Lookup(-2076962875), StringTable2.Lookup(-2076962834), true),
        new ValueBinding(StringTable2.Lookup(-2076963312), StringTable2.Lookup(-2076963271), true),
        new ValueBinding(StringTable2.Lookup(-2076963238), StringTable2.Lookup(-2076963261), true),
        new ValueBinding(StringTable2.Lookup(-2076963209), StringTable2.Lookup(-2076963176), true),
        new ValueBinding(StringTable2.Lookup(-2076963193), StringTable2.Lookup(-2076963160), true),
        new ValueBinding(StringTable2.Lookup(-2076963115), StringTable2.Lookup(-2076963074), true),
        new ValueBinding(StringTable2.Lookup(-2076963104), StringTable2.Lookup(-2076963104), true),
        new ValueBinding(StringTable2.Lookup(-2076966647), StringTable2.Lookup(-2076966647), true),
        new ValueBinding(StringTable2.Lookup(-2076966606), StringTable2.Lookup(-2076966606), true),
        new ValueBinding(StringTable2.Lookup(-2076966565), StringTable2.Lookup(-2076966580), true),
        new ValueBinding(StringTable2.Lookup(-2076966538), StringTable2.Lookup(-2076966497), true),
        new ValueBinding(StringTable2.Lookup(-2076966527), StringTable2.Lookup(-2076966486), true),
        new ValueBinding(StringTable2.Lookup(-2076966436), StringTable2.Lookup(-2076966459), true),
        new ValueBinding(StringTable2.Lookup(-2076966417), StringTable2.Lookup(-2076966896), true),
        new ValueBinding(StringTable2.Lookup(-2076966911), StringTable2.Lookup(-2076913400), true),
        new ValueBinding(StringTable2.Lookup(-2076966870), StringTable2.Lookup(-2076888577), true),
        new ValueBinding(StringTable2.Lookup(-2076966829), StringTable2.Lookup(-2076966844), true),
        new ValueBinding(StringTable2.Lookup(-2076966815), StringTable2.Lookup(-2076966774), true),
        new ValueBinding(StringTable2.Lookup(-2076966744), StringTable2.Lookup(-2076966703), true),
        new ValueBinding(StringTable2.Lookup(-2076966660), StringTable2.Lookup(-2076966683), true),
        new ValueBinding(StringTable2.Lookup(-2076966134), StringTable2.Lookup(-2076966093), true),
        new ValueBinding(StringTable2.Lookup(-2076966057), StringTable2.Lookup(-2076966024), true),
        new ValueBinding(StringTable2.Lookup(-2076966042), StringTable2.Lookup(-2076966001), true),
        new ValueBinding(StringTable2.Lookup(-2076965966), StringTable2.Lookup(-2076965925), true),
        new ValueBinding(StringTable2.Lookup(-2076965948), StringTable2.Lookup(-2076965907), true),
        new ValueBinding(StringTable2.Lookup(-2076966393), StringTable2.Lookup(-2076966360), true),
        new ValueBinding(StringTable2.Lookup(-2076966316), StringTable2.Lookup(-2076913315), true),
    };

    /// <summary>
    /// Finds the entry by its name.
    /// </summary>
    internal ValueBinding FindEntry(string uisoName)
    {
        // Supplied bindings are searched first, so a map entry shadows a built-in entry with the
        // same value.
        foreach (ValueBinding culture in m_supportedLanguages)
        {
            // String == is an ordinal, case-sensitive comparison, and a null uisoName matches only
            // a binding whose value is null.
            if (culture.GetValue() == uisoName)
                return culture;
        }

        // The built-in list is consulted only when no supplied binding matched.
        foreach (ValueBinding culture in s_unsupportedLanguages)
        {
            if (culture.GetValue() == uisoName)
                return culture;
        }

        // Null means neither source had the value, so callers must check for it.
        return null;
    }

    private readonly ValueBinding[] m_supportedLanguages;
}
