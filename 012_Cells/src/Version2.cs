/*
 * Holds a number and an active flag. CopyFrom copies both fields, and SameKey is true only when
 * both fields match.
 */
using System.Runtime.CompilerServices;

internal sealed class Version2
{
	internal int Number;

	internal bool IsActive;

	internal void CopyFrom(Version2 other)
	{
		Number = other.Number;
		IsActive = other.IsActive;
	}

	internal bool SameKey(Version2 other)
	{
		if (Number != other.Number)
		{
			return false;
		}
		if (IsActive != other.IsActive)
		{
			return false;
		}
		return true;
	}
}
