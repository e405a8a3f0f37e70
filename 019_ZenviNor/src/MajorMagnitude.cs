/// <summary>
/// Registered entity with magnitude 71 and the label Tga2_IMG.
/// </summary>
internal sealed class MajorMagnitude : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetMagnitude()
	{
		return 71d;
	}

	internal override string GetLabel()
	{
		return "Tga2_IMG";
	}
}
