/// <summary>
/// Registered entity with magnitude 53 and label Tga_IMG.
/// </summary>
internal sealed class MinorMagnitude : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetMagnitude()
	{
		return 53d;
	}

	internal override string GetLabel()
	{
		return "Tga_IMG";
	}
}
