/*
 * Abstract base for the settings types. Each constructor first sets aerh to the name of the system
 * default font. The copy constructor then takes aerc, aerd and aerf from another instance, and the
 * third constructor takes aerd from a ReadableSource. Both of those throw ArgumentNullException on
 * null before reading anything.
 */
using Aspose.Drawing;
using System;
using System.Xml.Serialization;

[TagAttribute(FlagKind.Included)]
internal abstract partial class SettingsBase :
    IStateful,
    IConfigSource,
    IValueHolder,
    ICloneable
{
    [DefaultCtorAttribute]
    protected SettingsBase()
    {
        aerh = SystemFonts.DefaultFont.Name;
    }

    protected SettingsBase(SettingsBase source)
    {
        aerh = SystemFonts.DefaultFont.Name;
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }
        aerc = source.aerc;
        aerd = source.aerd;
        // aerf is read through the source's accessor rather than from its field.
        aerf = source.__n88d133147f96908b300a12e6();
    }

    protected SettingsBase(ReadableSource font)
    {
        aerh = SystemFonts.DefaultFont.Name;
        if (font == null)
        {
            throw new ArgumentNullException("font");
        }
        aerd = font.aitb();
    }
}
