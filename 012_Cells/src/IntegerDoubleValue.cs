/// <summary>
/// Keeps a numeric value as an integer, converting through UnitConverter3.ConvertUnits whenever it
/// is read or written as a double. Copying and equality cast the other value to IntegerDoubleValue,
/// so both need that exact type, and equality compares the integer before the base fields.
/// </summary>
internal sealed class IntegerDoubleValue:NumericValueBase{internal int storedValue;[System.Runtime.CompilerServices.SpecialName]internal override RenderMode ValueKind(){return RenderMode.Unknown;}[System.Runtime.CompilerServices.SpecialName]public override double ValueAsDouble(){return UnitConverter3.ConvertUnits(storedValue);}[System.Runtime.CompilerServices.SpecialName]public override void SetValueAsDouble(double value){storedValue=UnitConverter3.ConvertUnits(value);}internal override void CopyValueFrom(NumericValueBase source,CopyContext context){base.CopyValueFrom(source,context);storedValue=((IntegerDoubleValue)source).storedValue;}internal override bool EqualsValue(NumericValueBase other){if(storedValue!=((IntegerDoubleValue)other).storedValue){return false;}if(!base.EqualsValue(other)){return false;}return true;}}
