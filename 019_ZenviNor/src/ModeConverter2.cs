/// <summary>
/// Converts four jos values to and from resource strings. Parsing uses the same four strings in the
/// same order as encoding.
/// </summary>
internal sealed class ModeConverter2 : EnumConverterBase<jos> {
public override string Encode(jos value) {
switch (value) {
case (jos)3:
return ResourceStrings2.GetString(-923524676);
case (jos)1:
return ResourceStrings2.GetString(-923305368);
case (jos)2:
return ResourceStrings2.GetString(-923524492);
case (jos)0:
return ResourceStrings2.GetString(-923524159);
default:
// Any value outside 0 to 3 throws.
throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
}
}

public override bool TryParse(string text, out jos value) {
// The input is lowercased before the comparisons, so a mixed-case input can match only a stored
// string that is lowercase.
string lower = text.ToLower();
if (lower == ResourceStrings2.GetString(-923524676)) {
value = (jos)3;
return true;
}
if (lower == ResourceStrings2.GetString(-923305368)) {
value = (jos)1;
return true;
}
if (lower == ResourceStrings2.GetString(-923524492)) {
value = (jos)2;
return true;
}
if (lower == ResourceStrings2.GetString(-923524159)) {
value = (jos)0;
return true;
}
// An unknown text throws rather than returning false.
throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
}
}
