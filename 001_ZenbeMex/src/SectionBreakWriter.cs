internal sealed partial class SectionBreakWriter : NodeVisitorBase3, miw {
private object savedObject1;
private object savedObject2;
private object savedObject3;
private object savedObject4;
/// <summary>
/// Values captured for attributes 1125 and 1580, written back onto the paragraph builder when an
/// old paragraph properties group ends, but only when they are not null.
/// </summary>
private object savedAttribute1125;
private object savedAttribute1580;
private AttributeContainer oldProperties;
private SectionPropertyWriter sectionPropertyWriter;
private wbh paragraphPropertyReader;
private adv characterPropertyReader;
internal SectionBreakWriter(RtfReaderContext d) : base(d) {
}
/// <summary>
/// At the start of a group, the three old paragraph, character and section property groups begin
/// collecting, the old table group does nothing, and any other keyword goes to the base handler.
/// </summary>
internal override void zuf(KeywordToken d)
{
switch(GetCurrentKeyword())
{
case KeywordCode.OldParagraphProperties:
BeginOldParagraphProperties();
break;
case KeywordCode.OldCharacterProperties:
BeginOldCharacterProperties();
break;
case KeywordCode.OldSectionProperties:
BeginOldSectionProperties();
break;
case KeywordCode.OldTableProperties:
;
break;
default:
base.zuf(d);
break;
}
}
internal override void zug(KeywordToken d)
{
// Each keyword is first offered to the reader for the active old-property group. The base handler
// sees it only when that reader returns false, and an old table group swallows every keyword.
if(!HandleOldPropertyKeyword(d))
base.zug(d);
}
/// <summary>
/// The closing counterpart of the group-start handler, with the same keyword cases.
/// </summary>
internal override void zuf()
{
switch(GetCurrentKeyword())
{
case KeywordCode.OldParagraphProperties:
EndOldParagraphProperties();
break;
case KeywordCode.OldCharacterProperties:
EndOldCharacterProperties();
break;
case KeywordCode.OldSectionProperties:
EndOldSectionProperties();
break;
case KeywordCode.OldTableProperties:
;
break;
default:
base.zuf();
break;
}
}
void EndOldParagraphProperties()
{
// Both the current builder and the collected old properties pass through StyleCleaner.cklm before
// they are compared and combined.
StyleCleaner.cklm(GetBuilder());
StyleCleaner.cklm(((ParagraphFormat2)(object)oldProperties));
var hasCurrentValue=GetBuilder().eekw(1000)!=null;
var hasOldValue=oldProperties.eekw(1000)!=null;
// Only when the builder has entry 1000 and the old set lacks it does the old set store its own
// eekz(1000) result under 1000.
if(hasCurrentValue&&!hasOldValue)
oldProperties.eekw(1000,oldProperties.eekz(1000));
oldProperties.eekz(GetBuilder());
oldProperties.bedi(1610);
oldProperties.bedi(1640);
oldProperties.bedi(1620);
oldProperties.bedi(1630);
if(savedAttribute1125!=null)
GetBuilder().eekw(1125,savedAttribute1125);
if(savedAttribute1580!=null)
GetBuilder().eekw(1580,savedAttribute1580);
// A kxf record carrying the old properties, the font name value and the last date is added to the
// builder only when oldProperties.bedi() is positive.
if(oldProperties.bedi()>0)
GetBuilder().aqxl(new kxf((ParagraphFormat2)(object)oldProperties,bjod.GetFontNameValue(),bjod.GetLastDate()));
}
void EndOldSectionProperties()
{
// The section start defaults to NewPage when entry 2030 is unset. This happens before the current
// section properties are passed into oldProperties and the kxf record is appended.
if(GetSectionProperties().eekw(2030)==null)
GetSectionProperties().eekw(2030,ZenbeMex.SectionStart.NewPage);
oldProperties.eekz(GetSectionProperties());
GetSectionProperties().aqxl(new kxf(((BorderKeys)(object)oldProperties),bjod.GetFontNameValue(),bjod.GetLastDate()));
}
bool HandleOldPropertyKeyword(KeywordToken d)
{
switch(GetCurrentKeyword())
{
case KeywordCode.OldParagraphProperties:
return paragraphPropertyReader.agwz(d);
case KeywordCode.OldCharacterProperties:
return characterPropertyReader.agwz(d);
case KeywordCode.OldSectionProperties:
return sectionPropertyWriter.agwz(d);
case KeywordCode.OldTableProperties:
return true;
default:
return false;
}
}
public RunFormat GetRootContainer() {
return bjoj().dtme().GetRootContainer();
}
public ParagraphFormat2 GetBuilder() {
return bjoj().dtme().GetBuilder();
}
BorderKeys GetSectionProperties() {
return bjoj().dtme().dtly();
}
KeywordCode GetCurrentKeyword() {
// Reads the keyword of the group on top of the reader's group stack, which decides the case taken
// in each handler above.
return bjod.GetGroupStack().emta().dtlw().ebmc();
}
}
