/*
 * Opts into Newtonsoft.Json serialization and reports a fixed constant as its second code.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class TypeCodeProvider2 : VectorPathDataBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override int GetSecondCode()
	{
		return 1987276147;
	}
}
