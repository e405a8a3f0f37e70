/// <summary>
/// Class that represents the target name style setting
/// </summary>
internal sealed partial class TargetNameSetting : StyleBase
{
	/// <summary>
	/// Creates the setting for the specified style
	/// </summary>
	/// <param name="style">The style.</param>
	/// <returns>The created setting.</returns>
	internal static TargetNameSetting Create(CssStyle style)
	{
		return new TargetNameSetting(style);
	}

	/// <summary>
	/// Gets the target name reference
	/// </summary>
	public NamedOwnerReference GetTargetName() => NamedOwnerReference.Create(GetLink(CssProperty.TargetName));
}
