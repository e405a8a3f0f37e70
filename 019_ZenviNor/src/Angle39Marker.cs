/// <summary>
/// Registered entity that reports a fixed angle of 39 and fetches its label from the resource
/// strings.
/// </summary>
internal sealed class Angle39Marker : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetAngle()
	{
		return 39d;
	}
	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923453201);
	}
}
