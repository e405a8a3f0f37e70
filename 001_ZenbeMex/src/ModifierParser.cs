/*
 * Collects the switch flags, a character code, and the prefix, suffix and text values of a field
 * while its block is open. In ApplyResult it writes each value that is set as a formatted string
 * through bjoi().buts. DocumentServices.eeco is true from OpenBlock until CloseBlock. In
 * FieldInstruction mode the block also runs InsertField on open and cvqf on close.
 */
using System;

/// <summary>
/// Reads the modifier switches of a field block and writes them to the result.
/// </summary>
internal sealed class ModifierParser : FieldBlockBase
{
    private bool m_hasFirstSwitch;
    private bool m_hasSecondSwitch;
    private string m_character;
    private string m_suffix;
    private string m_prefix;
    private string m_text;

    #region Constructor

    internal ModifierParser(RtfReaderState state) : base(state)
    {
    }
    #endregion

    #region Methode

    internal override void OpenBlock(ValueBuffer buffer)
    {
        if (bjog().ebmc() == CompatMode.FieldInstruction)
            InsertField();

        DocumentServices.eeco = true;
        base.OpenBlock(buffer);
    }

    internal override void CloseBlock()
    {
        if (bjog().ebmc() == CompatMode.FieldInstruction)
            cvqf();

        base.CloseBlock();
        DocumentServices.eeco = false;
    }

    internal override void ReadAttribute(ValueBuffer buffer)
    {
        // Outside FieldInstruction mode the base reads every attribute first; in that mode the
        // base only receives keys that none of the branches below match.
        if (bjog().ebmc() != CompatMode.FieldInstruction)
            base.ReadAttribute(buffer);

        string key = buffer.GetAsString();

        // A numeric attribute becomes one character, so 65 gives "A"; both text keys fill m_text,
        // and the last one read wins.
        if (key == StringTable.cgza(1247296322))
            m_hasFirstSwitch = true;
        else if (key == StringTable.cgza(1247296319))
            m_hasSecondSwitch = true;
        else if (key == StringTable.cgza(1247296308))
            m_character = ((char)buffer.ParseInt()).ToString();
        else if (key == StringTable.cgza(1247296289) || key == StringTable.cgza(1247296286))
            m_text = buffer.GetText();
        else if (bjog().ebmc() == CompatMode.FieldInstruction)
            base.ReadAttribute(buffer);
    }

    internal override void ReadValue(ValueBuffer buffer)
    {
        // Prefix and suffix values arrive here because ResolveChild returns this parser for those
        // contexts.
        switch (bjog().ebmc())
        {
            case CompatMode.FieldPrefix:
                m_prefix = buffer.GetText();
                break;
            case CompatMode.FieldSuffix:
                m_suffix = buffer.GetText();
                break;
            default:
                base.ReadValue(buffer);
                break;
        }
    }

    protected override void ApplyResult()
    {
        // The output order is fixed: both switches, then character, prefix, suffix and text, each
        // only when StringHelper.dwlf accepts the value.
        if (m_hasFirstSwitch)
            bjoi().buts(StringTable.cgza(1247296265));

        if (m_hasSecondSwitch)
            bjoi().buts(StringTable.cgza(1247296263));

        if (StringHelper.dwlf(m_character))
            bjoi().buts(string.Format(StringTable.cgza(1247296253), m_character));

        if (StringHelper.dwlf(m_prefix))
            bjoi().buts(string.Format(StringTable.cgza(1247296237), m_prefix));

        if (StringHelper.dwlf(m_suffix))
            bjoi().buts(string.Format(StringTable.cgza(1247296221), m_suffix));

        if (StringHelper.dwlf(m_text))
            bjoi().buts(string.Format(StringTable.cgza(1247296205), m_text));
    }

    internal override ChildHandler ResolveChild(ChildContext context)
    {
        CompatMode kind = context.ebmc();
        if (kind == CompatMode.FieldPrefix || kind == CompatMode.FieldSuffix)
            return this;

        return base.ResolveChild(context);
    }

    protected override string GetResultText()
    {
        return StringTable.cgza(1247296189);
    }

    /// <summary>
    /// Swaps the two marker strings in the given text.
    /// </summary>
    internal static string EscapeMarkers(string text)
    {
        // U+E001 holds the first marker while the second one is renamed, so the two swap without
        // merging; any U+E001 already in the text also ends up as the second marker.
        return text
            .Replace(StringTable.cgza(1247296170), '\uE001'.ToString())
            .Replace(StringTable.cgza(1247032332), StringTable.cgza(1247296170))
            .Replace('\uE001'.ToString(), StringTable.cgza(1247032332));
    }

    #endregion
}
