/// <summary>
/// Keeps one static property table shared by every instance. A base map fills it first, then four
/// keys are overwritten.
/// </summary>
internal sealed class DefaultControlSettings : FontMapBase {
	private static readonly DefaultControlSettings defaults;

	static DefaultControlSettings()
	{
		defaults = new DefaultControlSettings();
		FontMapBase baseMap = new FontMapBase();
		// This must run before the assignments below, or the base map could overwrite those four
		// values.
		baseMap.eekw(defaults, true);
		defaults[31005] = asj.affx(2147483653U);
		defaults[31000] = asj.affx(2147483656U);
		defaults[31055] = qzo.Sunken;
		defaults[31010] = (qpe.Reserved1 | qpe.Enabled | qpe.BackStyle | qpe.Reserved2 | qpe.IntegralHeight | qpe.WordWrap | qpe.SelectionMargin | qpe.AutoWordSelect | qpe.HideSelection);
	}

	protected override AttributeContainer GetPropertyTable() {
		return defaults;
	}
}
