/// <summary>
/// Holds one session's state: a data source fixed at construction, replaceable settings, and an
/// entry list and registry created once and returned directly, so every caller shares and changes
/// the same objects.
/// </summary>
internal sealed class SessionContext2 {
	private readonly DataSource source;

	private Settings2 settings = new Settings2();

	private readonly System.Collections.Generic.List<Entry> entries = new System.Collections.Generic.List<Entry>();

	private readonly Registry registry = new Registry();

	internal SessionContext2(DataSource source) {
		this.source = source;
	}

	internal DataSource GetSource() {
		return source;
	}

	internal Settings2 GetSettings() {
		return settings;
	}

	/// <summary>
	/// Swaps the reference only, so a Settings2 obtained earlier from GetSettings stays the old
	/// object.
	/// </summary>
	internal void SetSettings(Settings2 settings) {
		this.settings = settings;
	}

	internal System.Collections.Generic.List<Entry> GetEntries() {
		return entries;
	}

	internal Registry GetRegistry() {
		return registry;
	}
}
