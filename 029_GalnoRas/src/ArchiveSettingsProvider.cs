/// <summary>
/// Each member forwards a call to the host's lwp method with a resource stream and a fixed key.
/// ReadSetting also passes this instance, name and value, and casts the result to RuntimeState2.
/// The two static members return the result when it is a decimal, and 0 otherwise.
/// </summary>
internal sealed class ArchiveSettingsProvider
{
	#region Constructors and Destructor

	internal ArchiveSettingsProvider()
	{
	}

	#endregion

	#region Internal Instance Methods

	internal RuntimeState2 ReadSetting(string name, string value) =>
		(RuntimeState2)ResourceHost.GetHost().lwp(ResourceHost.GetResourceStream(), "/5];D<)luX", new object[] {this, name, value});

	internal static decimal MaxPixelLimit() => ResourceHost.GetHost().lwp(ResourceHost.GetResourceStream(), "-rEl@<)lta") is decimal result ? result : 0;

	internal static decimal MaxScale() => ResourceHost.GetHost().lwp(ResourceHost.GetResourceStream(), "(/[t.<)lt^") is decimal result ? result : 0;

	#endregion
}
