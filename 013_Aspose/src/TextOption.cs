/*
 * An option that holds a string and an enabled flag; the one-argument constructor sets the flag to
 * true.
 */
using System.Xml.Serialization;

[TagAttribute(FlagKind.Included)]
internal sealed class TextOption : OptionBase
{
    public TextOption(string text) : this (text, true)
    {
    }

    [DefaultCtorAttribute]
    public TextOption(string text, bool enabled)
    {
        riq = text;
        rir = enabled;
    }
}
