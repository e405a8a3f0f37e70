/// <summary>
/// Holds an immutable trio of override lookup, context type and ignore-defaults flag, read back
/// through three getters. Create reuses one of three shared instances when the override is fKa.a
/// and defaults are kept, and otherwise allocates.
/// </summary>
internal sealed class StyleLookupContext {
private readonly fKa overriddenLookup;
private readonly yIa contextType;
private readonly bool ignoreDefaultStyles;
private StyleLookupContext (fKa overriddenLookup, yIa contextType, bool ignoreDefaultStyles) {
this.overriddenLookup = overriddenLookup;
this.contextType = contextType;
this.ignoreDefaultStyles = ignoreDefaultStyles;
}
/// <summary>
/// Sharing these is sound because every field is readonly and the class is sealed.
/// </summary>
private static readonly StyleLookupContext paragraphContextValue = new StyleLookupContext (fKa . a , yIa .
paragraph , false) ;
private static readonly StyleLookupContext characterContextOverrideValue = new StyleLookupContext (
fKa . a , yIa . characterContext , false) ;
private static readonly StyleLookupContext pageContextOverrideValue = new StyleLookupContext (
fKa . a , yIa . pageContext , false) ;
internal static StyleLookupContext Create (fKa overriddenLookup, yIa contextType, bool
ignoreDefaultStyles) {
// Reference identity decides reuse: (fKa.a, paragraph, false) yields paragraphContextValue, while
// ignoreDefaultStyles true always allocates.
if (ReferenceEquals (overriddenLookup, fKa . a) && !ignoreDefaultStyles) {
switch (contextType) {
case yIa .paragraph: return paragraphContextValue;
case yIa .characterContext: return characterContextOverrideValue;
// Any unlisted yIa value also gets the page instance, so GetContextType then reports pageContext.
case yIa .pageContext: return pageContextOverrideValue; default: return
pageContextOverrideValue; }
}
return new StyleLookupContext (overriddenLookup, contextType, ignoreDefaultStyles);
}
internal fKa GetOverriddenLookup () {
return this.overriddenLookup;
}
internal yIa GetContextType () {
return this.contextType;
}
internal bool GetIgnoreDefaultStyles () {
return this.ignoreDefaultStyles;
}
}
