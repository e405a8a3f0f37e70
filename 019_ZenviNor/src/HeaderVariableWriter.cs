/*
 * Fills the drawing header while reading. Most overrides of the CadHeaderReader hooks take a group
 * of header variables and register each one under its CadHeaderAttribute key, adding a
 * CadEntityAttribute code where one is passed. The base reader decides when each hook runs. Within
 * a hook, the order of the calls is the order in which the values are taken, so swapping two lines
 * would attach values to the wrong variables. ReadGroupRecords differs from the flat lists: it
 * unpacks one packed integer into several variables, and a stored value then decides whether an
 * extra object reference follows.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
internal class HeaderVariableWriter : CadHeaderReader
{
protected override void ReadViewSettings()
{
// Takes one object reference and adds no header property for it here.
ReadObjectRef();
}
protected override void ReadMultilineSettings()
{
// Despite the hook's name, the only value taken here is PSVPSCALE, as a double with code Cad040.
AddDoubleProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PSVPSCALE, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040);
}
protected override void ReadUcsSettings()
{
// Paper-space block. It takes the orthographic reference handle and view, then the base handle,
// then six origin points in the fixed order top, bottom, left, right, front, back.
AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORTHOREF, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORTHOVIEW);
AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSBASE, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORGTOP);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORGBOTTOM);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORGLEFT);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORGRIGHT);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORGFRONT);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PUCSORGBACK);
}
protected override void ReadExtentSettings()
{
// Same layout as ReadUcsSettings, but for the UCS* variables without the P prefix. DIMPOST and
// DIMAPOST follow, both taken through __n9b4a96f7bbaac0231d2ceb37 with code Cad001.
AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORTHOREF, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORTHOVIEW);
AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSBASE, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORGTOP);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORGBOTTOM);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORGLEFT);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORGRIGHT);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORGFRONT);
AddPoint3DProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.UCSORGBACK);
__n9b4a96f7bbaac0231d2ceb37(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMPOST, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
__n9b4a96f7bbaac0231d2ceb37(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMAPOST, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
}
protected override void ReadDimensionArrowSettings()
{
// Six flags are followed by three shorts, and each variable keeps the type of the call that takes
// it.
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTOL);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLIM);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTIH);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTOH);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMSE1);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMSE2);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTAD);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMZIN);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMAZIN);
}
protected override void ReadDimensionToleranceSettings()
{
// DIMALTRND comes first, as a double with code Cad040, ahead of DIMALT and the remaining flags.
AddDoubleProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTRND, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALT);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTD);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTOFL);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMSAH);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTIX);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMSOXD);
}
protected override void ReadDimensionColorSettings()
{
// Nineteen variables, all shorts except the flags DIMSD1, DIMSD2 and DIMUPT. Each value is tied to
// its attribute only by its position in this list.
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMADEC);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMDEC);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTDEC);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTU);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTTD);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMAUNIT);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMFRAC);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLUNIT);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMDSEP);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTMOVE);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMJUST);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMSD1);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMSD2);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTOLJ);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTZIN);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTZ);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMALTTZ);
AddFlagProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMUPT);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMATFIT);
}
protected override void ReadLayerRecords()
{
// DIMTXSTY is registered with code Cad007, while the four block handles DIMLDRBLK, DIMBLK, DIMBLK1
// and DIMBLK2 use Cad001.
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMTXSTY, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad007);
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLDRBLK, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMBLK, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMBLK1, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMBLK2, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
}
protected override void ReadLineTypeRecords()
{
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLWD);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DIMLWE);
}
protected override void ReadAppIdRecords()
{
// Two shorts, then HYPERLINKBASE and STYLESHEET through __n9b4a96f7bbaac0231d2ceb37 with code
// Cad001.
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.TSTACKALIGN);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.TSTACKSIZE);
__n9b4a96f7bbaac0231d2ceb37(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.HYPERLINKBASE, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
__n9b4a96f7bbaac0231d2ceb37(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.STYLESHEET, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001);
}
protected override void ReadGroupRecords()
{
// A single integer packs several header variables, and the masks below pick them apart.
int flags = ReadInt();
// CELWEIGHT comes from DecodeLineWeight applied to the whole integer.
short celweight = (short)DecodeLineWeight(flags);
// Example: flags = 2720 (2048 + 512 + 128 + 32) gives endcaps = (2720 & 96) >> 5 = 1 and joinstyle
// = (2720 & 384) >> 7 = 1. Each is a two-bit field with a range of 0 to 3.
short endcaps = (short)((flags & 96) >> 5);
short joinstyle = (short)((flags & 384) >> 7);
// LWDISPLAY and XEDIT are inverted: a set bit 512 or 1024 yields false, so 2720 gives lwdisplay
// false and xedit true. Bits 2048, 8192 and 16384 map directly, so 2720 gives extnames true and
// the other two false. Bit 4096 is not read.
bool lwdisplay = (flags & 512) != 512;
bool xedit = (flags & 1024) != 1024;
bool extnames = (flags & 2048) == 2048;
bool pstylemode = (flags & 8192) == 8192;
bool olestartup = (flags & 16384) == 16384;
// The decoded values are added with explicit codes: Cad370 for CELWEIGHT, Cad280 for the two style
// fields and Cad290 for the five booleans.
AddObjectProperty(celweight, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.CELWEIGHT, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad370);
AddObjectProperty(endcaps, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.ENDCAPS, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280);
AddObjectProperty(joinstyle, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.JOINSTYLE, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280);
AddObjectProperty(lwdisplay, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.LWDISPLAY, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290);
AddObjectProperty(xedit, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.XEDIT, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290);
AddObjectProperty(extnames, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTNAMES, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290);
AddObjectProperty(pstylemode, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.PSTYLEMODE, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290);
AddObjectProperty(olestartup, ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.OLESTARTUP, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290);
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.INSUNITS);
// CEPSNTYPE must be registered before the check below, which reads it back from the header's
// property table.
AddShortProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.CEPSNTYPE, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad380);
// Reads back the first entry stored for CEPSNTYPE, which must be a CadShortParameter or the cast
// throws. Only when its value is 3 is one extra object reference taken before the GUIDs.
if (((CadShortParameter)(base.GetHeader().HeaderProperties[ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.CEPSNTYPE][0])).Value == 3)
{
ReadObjectRef();
}
// FINGERPRINTGUID and VERSIONGUID are both taken through __n9b4a96f7bbaac0231d2ceb37 with code
// Cad002.
__n9b4a96f7bbaac0231d2ceb37(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.FINGERPRINTGUID, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002);
__n9b4a96f7bbaac0231d2ceb37(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.VERSIONGUID, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002);
}
/////<summary>
/////Inits the named objects dictionarry header variables.
/////</summary>
protected override void SkipRecords()
{
// Three handle references, all with code Cad005, are taken in the order layouts, plot settings,
// plot styles.
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_LAYOUTS, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad005);
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSETTINGS, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad005);
this.AddHandleReferenceProperty(ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSTYLES, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad005);
}
protected override void ReadViewRecords()
{
// Like ReadViewSettings, takes a single object reference and adds no header property here.
ReadObjectRef();
}
}
