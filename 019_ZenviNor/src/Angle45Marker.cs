/// <summary>
/// Registered entity that reports a fixed angle of 45 and fetches its label from the resource
/// strings.
/// </summary>
internal sealed class Angle45Marker : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetAngle()
	{
		return 45d;
	}
	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923451754);
	}
}
