/// <summary>
/// SetSource must run before Create, which reads the stored source through a new reader and returns
/// its content paired with that reader.
/// </summary>
internal sealed class SourceBuilder : CipherProviderBase
	{
	private RandomSource source;
		public SourceBuilder() {
		}
		public void SetSource(BitmapData2 data) {
        this.source = data.GetSource();
    }
		public KeyPair3 Create() {
			var reader = new SourceReader(this.source);
			return new KeyPair3(reader.GetContent(), reader);
		}
}
