#region Usings

using System;

#endregion

/// <summary>
/// A location together with a visible flag.
/// </summary>
internal sealed class NamedFlag
{
	/// <summary>
	/// Creates a <c>NamedFlag</c>.
	/// </summary>
	/// <param name="location">The location.</param>
	/// <param name="isVisible">The visible flag.</param>
	/// <exception cref="System.ArgumentNullException">if location parameter is null.</exception>
	internal NamedFlag(string location, bool isVisible)
	{
		// Null is rejected, but an empty location is accepted.
		if (location == null)
		{
			throw new ArgumentNullException("location");
		}

		// Both setters are private, so the values never change after construction.
		SetName(location);
		SetFlag(isVisible);
	}

	/// <summary>
	/// Gets the location.
	/// </summary>
	/// <returns>the location.</returns>
	internal string GetName()
	{
		return name;
	}

	/// <summary>
	/// Sets the location.
	/// </summary>
	/// <param name="value">the location.</param>
	private void SetName(string value)
	{
		name = value;
	}

	/// <summary>
	/// Gets the visible flag.
	/// </summary>
	/// <returns>the visible flag.</returns>
	internal bool GetFlag()
	{
		return flag;
	}

	/// <summary>
	/// Sets the visible flag.
	/// </summary>
	/// <param name="value">the visible flag.</param>
	private void SetFlag(bool value)
	{
		flag = value;
	}

	#region Private_Fields_and_Properties

	/// <summary>
	/// Location.
	/// </summary>
	private string name;

	/// <summary>
	/// Visible flag.
	/// </summary>
	private bool flag;

	#endregion
}
