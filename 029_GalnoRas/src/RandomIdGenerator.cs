/// <summary>
/// Singleton label provider that formats the index with a fresh token. The token is a non-empty
/// random GUID's bytes in Base64, with '+' and '/' both turned into '_' and one string-table entry
/// removed.
/// </summary>
internal sealed class RandomIdGenerator : ILabelProvider {
	private RandomIdGenerator() {
	}
	public static readonly ILabelProvider Instance = new RandomIdGenerator();

	#region Methods

	private string CreateRandomToken() {
		System.Guid guid = System.Guid.Empty;
		for (; System.Guid.Empty == guid; guid = System.Guid.NewGuid()) {
		}

		return System.Convert.ToBase64String(guid.ToByteArray()).Replace('+', '_').Replace('/', '_').Replace(StringTable.Lookup(678655797), string.Empty);
	}

	public string GetLabel(int index) {
		string token = CreateRandomToken();
		return string.Format(StringTable.Lookup(678683568), index, token);
	}
	#endregion
}
