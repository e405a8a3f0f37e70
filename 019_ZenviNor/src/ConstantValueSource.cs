/// <summary>
/// Always reports the value 75 through its override, and takes its label from ResourceStrings2 by a
/// fixed numeric key.
/// </summary>
internal sealed class ConstantValueSource : RegisteredEntity { [System.Runtime.CompilerServices.SpecialName] internal override double __n0eedc3885a238fdf3f77b451() { return 75; } internal override string GetLabel() { return ResourceStrings2.GetString(-923453439); } }
