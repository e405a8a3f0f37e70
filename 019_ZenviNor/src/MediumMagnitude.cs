/// <summary>
/// Registered entity with magnitude 64 and the label Tga1_IMG.
/// </summary>
internal sealed class MediumMagnitude : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetMagnitude()
	{
		return 64d;
	}

	internal override string GetLabel()
	{
		return "Tga1_IMG";
	}
}
