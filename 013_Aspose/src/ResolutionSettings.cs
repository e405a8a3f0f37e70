/*
 * Resolution settings that default to Bitfields, 32 and a 96 by 96 resolution. The copy
 * constructor copies img and imh itself and leaves the remaining values to SettingsBase.
 */
using System.Xml.Serialization;

internal sealed partial class ResolutionSettings : SettingsBase
{
    public ResolutionSettings()
    {
        img = BitfieldSource.Bitfields;
        imh = 32;
        __n88d133147f96908b300a12e6(new ResolutionSize(96,96));
    }

    public ResolutionSettings(ResolutionSettings source) : base (source)
    {
        img = source.img;
        imh = source.imh;
    }
}
