using System.Runtime.CompilerServices;internal sealed class ValueMap
:NamedValueReader{private static Registry<ValueBase> lookup;static ValueMap(){lookup=new Registry<ValueBase>();lookup.Add(StringDecoder.DecodeString(312695968),ValueCatalog.StandardProperties.DirectionDefault);lookup.Add(StringDecoder.DecodeString(312695990),ValueCatalog.StandardProperties.DirectionAlternate);}[SpecialName]public override string GetName(
){return StringDecoder.DecodeString(312702458);}[SpecialName]public override CssProperty GetKind(){return CssProperty.Direction;}[SpecialName]public override bool IsEmptyAllowed(){return
 true;}public override ValueBase CreateRoot(){return ValueCatalog.StandardProperties.DirectionDefault;}public override Registry<ValueBase> GetLookup(){return lookup;}}
