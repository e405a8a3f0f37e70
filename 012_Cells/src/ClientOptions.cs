/// <summary>
/// Holds one client's option state: a position string with a matching ProfileTier value, a layout
/// width, and up to 32 on/off flags packed into the bits of m_options. Every IsFlagN/SetFlagN pair
/// sends its bit to GetOption or SetOption, so flag N is always bit 1&lt;&lt;N and no flag has
/// storage of its own. The two defaults methods set the position pair and the width, and switch on
/// a fixed group of flags. CopyFrom moves all four fields from another instance, and SetProfile
/// updates the string and the tier together.
/// </summary>
internal sealed class ClientOptions 
{
	/// <summary>
	/// Stores whatever string SetProfile or a defaults method last gave it, unchanged. It is null
	/// after construction until one of them runs, and GetProfileName returns it as stored.
	/// </summary>
	private string m_strPosition;
	internal int m_intLayoutWidth;

	/// <summary>
	/// Starts as CUSTOM and changes only through CopyFrom, the defaults methods, or SetProfile with
	/// an exact "top", "bottom" or "right".
	/// </summary>
	internal ProfileTier m_legendPosition;
	/// <summary>
	/// Bit N holds flag N. For example, SetFlag4Enabled(true) on a value of 0 leaves 16.
	/// </summary>
	internal int m_options;

	/// <summary>
	/// Constructor
	/// </summary>
	internal ClientOptions()
	{
		// After construction the position string is null, the width is 0 and every flag is off;
		// only the tier has a set value.
		this.m_legendPosition = ProfileTier.CUSTOM;
	}

	internal void CopyFrom(ClientOptions option)
	{
		// Copies by plain assignment, so a null option throws before any field changes.
		this.m_legendPosition = option.m_legendPosition;
		this.m_strPosition = option.m_strPosition;
		this.m_options = option.m_options;
		this.m_intLayoutWidth = option.m_intLayoutWidth;
	}

	/// <summary>
	/// Set default options
	/// </summary>
	internal void ApplyDefaults()
	{
		m_strPosition = "right";
		this.m_legendPosition = ProfileTier.RIGHT;
		this.m_intLayoutWidth = 120000; //default value
		// default option
		SetFlag4Enabled(true);
		SetFlag5Enabled(true);
		SetFlag7Enabled(true);
		SetFlag14Enabled(true);
		SetFlag15Enabled(true);
		SetFlag17Enabled(true);
		SetFlag19Enabled(true);
		SetFlag21Enabled(true);
		SetFlag22Enabled(true);
		SetFlag28Enabled(true);
		SetFlag30Enabled(true);
	}

	/// <summary>
	/// Starting from 0, its ten bits make m_options 275431600. Like ApplyDefaults, it keeps any bit
	/// that was set before, so bit 30 stays whatever it already was.
	/// </summary>
	internal void ApplyLegacyDefaults()
	{
		// Differs from ApplyDefaults only in the "bottom" position and in leaving flag 30 untouched.
		m_strPosition = "bottom";
		this.m_legendPosition = ProfileTier.BOTTOM;
		this.m_intLayoutWidth = 120000; //default value
		// default option
		SetFlag4Enabled(true);
		SetFlag5Enabled(true);
		SetFlag7Enabled(true);
		SetFlag14Enabled(true);
		SetFlag15Enabled(true);
		SetFlag17Enabled(true);
		SetFlag19Enabled(true);
		SetFlag21Enabled(true);
		SetFlag22Enabled(true);
		SetFlag28Enabled(true);
	}

	/// <summary>
	/// Setting ORs the mask in and clearing ANDs with its complement. For example, 48 with flag 16
	/// cleared gives 48 &amp; ~16 = 32.
	/// </summary>
	private void SetOption(int flag, bool b)
	{
		if ( b )
			m_options |= flag;
		else
			m_options &= ~flag;
	}

	private bool GetOption(int flag)
	{
		// Returns true when any bit of flag is set; every caller passes a single bit.
		return (m_options & flag) != 0;
	}

	internal string GetProfileName()
	{
		return m_strPosition;
	}

	/// <summary>
	/// The string is stored for any value, null included, but the tier changes only on an exact,
	/// case-sensitive match. "Top" or "left" leaves the previous tier, so the two fields can then
	/// disagree.
	/// </summary>
	internal void SetProfile(string value)
	{
		m_strPosition = value;
		if ( value == "top" )
			m_legendPosition = ProfileTier.TOP;
		else if (value == "bottom")
			m_legendPosition = ProfileTier.BOTTOM;
		else if (value == "right")
			m_legendPosition = ProfileTier.RIGHT;
	}

	internal bool IsFlag0Enabled()
	{
		// Flags 0 through 22 use literal powers of two; for example, flag 10 is 1024.
		return GetOption(1);
	}

	internal void SetFlag0Enabled(bool value)
	{
		SetOption(1,value);
	}

	internal bool IsFlag1Enabled()
	{
		return GetOption(2);
	}

	internal void SetFlag1Enabled(bool value)
	{
		SetOption(2,value);
	}

	internal bool IsFlag2Enabled()
	{
		return GetOption(4);
	}

	internal void SetFlag2Enabled(bool value)
	{
		SetOption(4,value);
	}

	internal bool IsFlag3Enabled()
	{
		return GetOption(8);
	}

	internal void SetFlag3Enabled(bool value)
	{
		SetOption(8,value);
	}

	internal bool IsFlag4Enabled()
	{
		return GetOption(16);
	}

	internal void SetFlag4Enabled(bool value)
	{
		SetOption(16,value);
	}

	internal bool IsFlag5Enabled()
	{
		return GetOption(32);
	}

	internal void SetFlag5Enabled(bool value)
	{
		SetOption(32,value);
	}

	internal bool IsFlag6Enabled()
	{
		return GetOption(64);
	}

	internal void SetFlag6Enabled(bool value)
	{
		SetOption(64,value);
	}

	internal bool IsFlag7Enabled()
	{
		return GetOption(128);
	}

	internal void SetFlag7Enabled(bool value)
	{
		SetOption(128,value);
	}

	internal bool IsFlag8Enabled()
	{
		return GetOption(256);
	}

	internal void SetFlag8Enabled(bool value)
	{
		SetOption(256, value);
	}

	internal bool IsFlag9Enabled()
	{
		return GetOption(512);
	}

	internal void SetFlag9Enabled(bool value)
	{
		SetOption(512,value);
	}

	internal bool IsFlag10Enabled()
	{
		return GetOption(1024);
	}

	internal void SetFlag10Enabled(bool value)
	{
		SetOption(1024, value);
	}

	internal bool IsFlag11Enabled()
	{
		return GetOption(2048);
	}

	internal void SetFlag11Enabled(bool value)
	{
		SetOption(2048,value);
	}

	internal bool IsFlag12Enabled()
	{
		return GetOption(4096);
	}

	internal void SetFlag12Enabled(bool value)
	{
		SetOption(4096,value);
	}

	internal bool IsFlag13Enabled()
	{
		return GetOption(8192);
	}

	internal void SetFlag13Enabled(bool value)
	{
		SetOption(8192,value);
	}

	internal bool IsFlag14Enabled()
	{
		return GetOption(16384);
	}

	internal void SetFlag14Enabled(bool value)
	{
		SetOption(16384,value);
	}

	internal bool IsFlag15Enabled()
	{
		return GetOption(32768);
	}

	internal void SetFlag15Enabled(bool value)
	{
		SetOption(32768,value);
	}

	internal bool IsFlag16Enabled()
	{
		return GetOption(65536);
	}

	internal void SetFlag16Enabled(bool value)
	{
		SetOption(65536,value);
	}

	internal bool IsFlag17Enabled()
	{
		return GetOption(131072);
	}

	internal void SetFlag17Enabled(bool value)
	{
		SetOption(131072, value);
	}

	internal bool IsFlag18Enabled()
	{
		return GetOption(262144);
	}

	internal void SetFlag18Enabled(bool value)
	{
		SetOption(262144,value);
	}

	internal bool IsFlag19Enabled()
	{
		return GetOption(524288);
	}

	internal void SetFlag19Enabled(bool value)
	{
		SetOption(524288,value);
	}

	internal bool IsFlag20Enabled()
	{
		return GetOption(1048576);
	}

	internal void SetFlag20Enabled(bool value)
	{
		SetOption(1048576,value);
	}

	internal bool IsFlag21Enabled()
	{
		return GetOption(2097152);
	}

	internal void SetFlag21Enabled(bool value)
	{
		this.SetOption(2097152, value);
	}

	internal bool IsFlag22Enabled()
	{
		return GetOption(4194304);
	}

	internal void SetFlag22Enabled(bool value)
	{
		SetOption(4194304, value);
	}

	internal bool IsFlag28Enabled()
	{
		// From flag 28 upward the masks are written as shifts. 1<<28 is 268435456, and 1<<30, the
		// highest bit used, is 1073741824.
		return GetOption(1<<28);
	}

	internal void SetFlag28Enabled(bool value)
	{
		SetOption(1<<28,value);
	}

	internal bool IsFlag29Enabled()
	{
		return GetOption(1<<29);
	}

	internal void SetFlag29Enabled(bool value)
	{
		SetOption(1<<29,value);
	}

	internal bool IsFlag30Enabled()
	{
		return GetOption(1<<30);
	}

	internal void SetFlag30Enabled(bool value)
	{
		SetOption(1<<30,value);
	}
}
