/*
 * Holds two float arrays compared by content. The parameterless constructor gives each array one
 * element, and the sized constructor rejects negative lengths. Setters reject null but store the
 * given array itself, and getters return the stored array. Changes made through either reference
 * therefore alter the Equals and GetHashCode results.
 */
using System;

[Serializable]
internal sealed class FloatArrayPair
{
	private float[] primaryValues;

	private float[] secondaryValues;

	public FloatArrayPair()
	{
		primaryValues = new float[1];
		secondaryValues = new float[1];
	}

	public FloatArrayPair(int length)
	{
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923699119));
		}

		primaryValues = new float[length];
		secondaryValues = new float[length];
	}

	public float[] GetPrimaryValues()
	{
		return primaryValues;
	}

	public void SetPrimaryValues(float[] values)
	{
		if (values == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923699162));
		}

		primaryValues = values;
	}

	public float[] GetSecondaryValues()
	{
		return secondaryValues;
	}

	public void SetSecondaryValues(float[] values)
	{
		if (values == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923699157));
		}

		secondaryValues = values;
	}

	/// <summary>
	/// Compares contents of both arrays; GetHashCode is also based on contents.
	/// </summary>
	public override bool Equals(object obj)
	{
		FloatArrayPair other = obj as FloatArrayPair;
		return other != null && ArrayHelper.ArrayEquals(other.primaryValues, primaryValues) && ArrayHelper.ArrayEquals(other.secondaryValues, secondaryValues);
	}

	public override int GetHashCode()
	{
		// Multiplying the second hash by 397 means swapping the two arrays usually changes the
		// hash, which plain XOR would not do.
		return ArrayHelper.GetArrayHashCode(primaryValues) ^ (ArrayHelper.GetArrayHashCode(secondaryValues) * 397);
	}
}
