/*
 * JsonException subclass that carries a path, a line number and a line position. Only the internal
 * five-argument constructor sets them; with any other constructor they stay 0, 0 and null.
 */
using Newtonsoft.Json;

[System.Serializable]
internal sealed class JsonPositionException : JsonException {
	private readonly int lineNumber;
	private readonly int linePosition;
	private readonly string path;
	public JsonPositionException() {
	}
	public JsonPositionException(string a) : base(a) {
	}
	public JsonPositionException(string a, System.Exception b) : base(a, b) {
	}
	public JsonPositionException(System.Runtime.Serialization.SerializationInfo a, System.Runtime.Serialization.StreamingContext b) : base(a, b) {
	}
	/// <summary>
	/// c is the path, g the line number and l the line position.
	/// </summary>
	internal JsonPositionException(string a, System.Exception b, string c, int g, int l) : base(a, b) {
		path = c;
		lineNumber = g;
		linePosition = l;
	}
	public int GetLineNumber() {
		return lineNumber;
	}
	public int GetLinePosition() {
		return linePosition;
	}
	public string GetPath() {
		return path;
	}
}
