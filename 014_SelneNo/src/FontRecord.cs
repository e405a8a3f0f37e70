/// <summary>
/// Holds a mutable pair of key and value strings with a FontDataSource handler and an enabled flag,
/// each reached through a plain getter and setter. The constructor sets only key and value, so the
/// handler stays null and the flag false until they are set.
/// </summary>
internal sealed class FontRecord
{
    private string key;

    private string value;

    private FontDataSource handler;

    private bool isEnabled;

    internal FontRecord(string key, string value) {
        this.key = key;
		this.value = value;
	}

	internal string GetKey() {
		return this.key;
	}

	internal void SetKey(string key) {
		this.key = key;
	}

	internal string GetValue() {
		return this.value;
	}

	internal void SetValue(string value) {
		this.value = value;
	}

	internal FontDataSource GetHandler() {
		return this.handler;
	}

	internal void SetHandler(FontDataSource handler) {
		this.handler = handler;
	}

	internal bool GetIsEnabled() {
		return this.isEnabled;
	}

	internal void SetIsEnabled(bool isEnabled) {
		this.isEnabled = isEnabled;
	}
}
