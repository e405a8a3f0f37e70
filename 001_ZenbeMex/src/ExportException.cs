/// <summary>
/// Exception derived from DateRangeException, with parameterless, message and serialization
/// constructors that pass straight to the base.
/// </summary>
[System.Serializable]
internal sealed class ExportException : DateRangeException {
	public ExportException() {
	}

	public ExportException(string message) : base(message) {
	}

	protected ExportException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
	}
}
