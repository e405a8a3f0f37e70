/// <summary>
/// Plot scale settings.
/// </summary>
internal sealed class PltScaleSettings : CommandFactoryBase
{
	/// <summary>
	/// Gets the default factor.
	/// </summary>
	/// <returns>The factor.</returns>
	internal override double GetDefaultFactor()
	{
		return 1.0;
	}

	/// <summary>
	/// Creates the unit style.
	/// </summary>
	/// <returns>The style.</returns>
	internal override FontStyle3 CreateUnit()
	{
		return FontStyle3.Regular;
	}
}
