/// <summary>
/// Command factory with id -2 that creates the Regular FontStyle3 unit.
/// </summary>
internal sealed class RegularMode : CommandFactoryBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetId()
	{
		return -2.0;
	}

	internal override FontStyle3 CreateUnit()
	{
		return FontStyle3.Regular;
	}
}
