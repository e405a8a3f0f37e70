using System;

/// <summary>
/// Defines display settings.
/// </summary>
internal sealed class DisplaySettings : IEquatable<DisplaySettings>
{
    /// <summary>
    /// Defaults applied to every new instance, including the shared default.
    /// </summary>
    private int firstSetting = 255;
    private int secondSetting = 12;
    private int thirdSetting = 96;
    private int fourthSetting = 10;
    private int fifthSetting = 4;

	/// <summary>
	/// Initializes a new instance of the DisplaySettings class.
	/// </summary>
	public DisplaySettings()
	{
        
	}

	/// <summary>
	/// The default value.
	/// </summary>
	private static readonly DisplaySettings defaultSettings = new DisplaySettings();


    /// <summary>
    /// Gets the first setting.
    /// </summary>
    /// <returns>The value.</returns>
    public int GetFirstSetting()
	{ 
		return firstSetting;
	}

	/// <summary>
	/// Sets the first setting.
	/// </summary>
	/// <param name="value">The value being set.</param>
	public void SetFirstSetting(int value)
	{ 
		firstSetting = value;
	}

	/// <summary>
	/// Gets the second setting.
	/// </summary>
	/// <returns>The value.</returns>
	public int GetSecondSetting()
	{ 
		return secondSetting;
	}

	/// <summary>
	/// Sets the second setting.
	/// </summary>
	/// <param name="value">The value being set.</param>
	public void SetSecondSetting(int value)
	{ 
		secondSetting = value;
	}

	/// <summary>
	/// Gets the third setting.
	/// </summary>
	/// <returns>The value.</returns>
	public int GetThirdSetting()
	{ 
		return thirdSetting;
	}

	/// <summary>
	/// Sets the third setting.
	/// </summary>
	/// <param name="value">The value being set.</param>
	public void SetThirdSetting(int value)
	{ 
		thirdSetting = value;
	}


	/// <summary>
	/// Gets the fourth setting.
	/// </summary>
	/// <returns>The value.</returns>
	public int GetFourthSetting()
	{ 
		return fourthSetting;
	}

	/// <summary>
	/// Sets the fourth setting.
	/// </summary>
	/// <param name="value">The value being set.</param>
	public void SetFourthSetting(int value)
	{ 
		fourthSetting = value;
	}

	/// <summary>
	/// Gets the fifth setting.
	/// </summary>
	/// <returns>The value.</returns>
	public int GetFifthSetting()
	{ 
		return fifthSetting;
	}

	/// <summary>
	/// Sets the fifth setting.
	/// </summary>
	/// <param name="value">The value being set.</param>
	public void SetFifthSetting(int value)
	{ 
		fifthSetting = value;
	}

	/// <summary>
	/// Gets the default instance of the DisplaySettings class.
	/// </summary>
	/// <returns>The default instance.</returns>
	public static DisplaySettings GetDefault()
	{
		return defaultSettings;
	}

	/// <returns>
	/// true if value is a DisplaySettings instance with the same values as the current instance; otherwise, false.
	/// </returns>
	public override bool Equals(object value)
	{
		return AreEqual(this, value as DisplaySettings);
	}
	
	/// <returns>
	/// true if value has the same values as this instance; otherwise, false.
	/// </returns>
	public bool Equals(DisplaySettings value)
	{
		return AreEqual(this, value);
	}

	
	/// <returns>
	/// true if lhsSettings and rhsSettings have the same value; otherwise, false.
	/// </returns>
	public static bool AreEqual(DisplaySettings lhsSettings, DisplaySettings rhsSettings)
	{
		// The same reference, including two nulls, is equal; exactly one null is not.
		if ((object)lhsSettings == (object)rhsSettings)
			return true;

		if (lhsSettings == null || rhsSettings == null)
			return false;

		return
			(lhsSettings.GetFirstSetting() == rhsSettings.GetFirstSetting()) &&
			(lhsSettings.GetSecondSetting() == rhsSettings.GetSecondSetting()) &&
			(lhsSettings.GetThirdSetting() == rhsSettings.GetThirdSetting()) &&
			(lhsSettings.GetFourthSetting() == rhsSettings.GetFourthSetting()) &&
			(lhsSettings.GetFifthSetting() == rhsSettings.GetFifthSetting());
	}

	/// <returns>
	/// A 32-bit signed integer that is the hash code for this instance.
	/// </returns>
	public override int GetHashCode()
	{
		// Combines the five settings in order, so the same values in different fields give
		// different hashes; unchecked overflow wraps.
		int hash = -8832819;
		hash = (hash + GetFirstSetting().GetHashCode()) * -1521134295;
		hash = (hash + GetSecondSetting().GetHashCode()) * -1521134295;
		hash = (hash + GetThirdSetting().GetHashCode()) * -1521134295;
		hash = (hash + GetFourthSetting().GetHashCode()) * -1521134295;
		return hash + GetFifthSetting().GetHashCode();
	}		
}
