using System;

internal sealed partial class ToggleState : Header
{
	/// <summary>
	/// The state with value 0.
	/// </summary>
	public static readonly ToggleState Off = new ToggleState(0);
	/// <summary>
	/// The state with value 1.
	/// </summary>
	public static readonly ToggleState On = new ToggleState(1);

	/// <summary>
	/// Returns the ToggleState instance corresponding to intValue
	/// </summary>
	public static ToggleState FromInt(int intValue) {
		// Only 0 and 1 map to the shared instances, so callers can compare states by reference.
		switch (intValue) {
			case 0:
				return Off;
			case 1:
				return On;
			default:
				// Any other value throws, with the bad value appended to the message.
				throw new ArgumentException(StringPool.Lookup(-188234776) + intValue.ToString(),StringPool.Lookup(-188234810));
		}
	}
}
