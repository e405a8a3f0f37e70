/// <summary>
/// Parses a counter-reset value by walking a token chain in order and collecting names and numbers
/// into an OptionList. The default is a one-item list holding the none value. The registry holds a
/// single keyword that maps to none.
/// </summary>
internal sealed class CounterResetFunction : TypeNameReader
{
private static Registry<ValueBase> knownTypes;
static CounterResetFunction(){
knownTypes=new Registry<ValueBase>();
knownTypes.Add(StringDecoder.DecodeString(312695084),ValueCatalog.StandardProperties.None);
}
public override string Key(){
return StringDecoder.DecodeString(312701478);
}
public override CssProperty ResetMode(){
return CssProperty.CounterReset;
}
public override bool RequiresPriorValue(){
return false;
}
public override ValueBase DefaultValue(){
return new OptionList(new ValueBase[]{ValueCatalog.StandardProperties.None});
}
public override Registry<ValueBase> GetKnownTypes(){
return knownTypes;
}
public override ValueBase ReadValue(Context2 token,ParseContext context){
OptionList result=new OptionList();
// A type-12 token or the registered keyword returns at once and drops entries already collected.
// Any type other than 12, 35 or 13 throws.
for (;token!=null;token=token.Next()){
short type=token.GetTokenType();
switch (type){
case 12:
return ValueCatalog.StandardProperties.Inherit;
case 35:
if (GetKnownTypes().Find(token.GetStringValue())!=null){
return ValueCatalog.StandardProperties.None;
}
result.Add(TextToken.CreateAlternate(token.GetStringValue()));
break;
case 13:
result.Add(new UnitValue(token.GetNumberValue(),1));
break;
default:
throw ErrorFactory.CreateShortError(token.GetTokenType());
}
}
return result;
}
}
