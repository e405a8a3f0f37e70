/*
 * Immutable holder of a flag, a count, three unsigned values and two indices, exposed as a count
 * and as a CryptoContext.FeatureRecord summary.
 */
using System.Runtime.CompilerServices;

internal sealed class BoolPresetSettings : ICounted
{
	private readonly bool flag;

	private readonly int count;

	private readonly uint firstValue;

	private readonly uint secondValue;

	private readonly int firstIndex;

	private readonly int secondIndex;

	private readonly uint thirdValue;

	internal BoolPresetSettings(bool flag, int count, uint firstValue, uint secondValue, int firstIndex, int secondIndex, uint thirdValue)
	{
		this.flag = flag;
		this.count = count;
		this.firstValue = firstValue;
		this.secondValue = secondValue;
		this.firstIndex = firstIndex;
		this.secondIndex = secondIndex;
		this.thirdValue = thirdValue;
	}

	[SpecialName]
	public int Count()
	{
		return count;
	}

	/// <summary>
	/// Builds a new record on each call, passing the seven values in constructor order.
	/// </summary>
	public CryptoContext GetSummary()
	{
		return new CryptoContext.FeatureRecord(flag, count, firstValue, secondValue, firstIndex, secondIndex, thirdValue);
	}
}
