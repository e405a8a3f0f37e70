using System;
using Newtonsoft.Json;

/// <summary>
/// Json serialization exception.
/// </summary>
[Serializable()]
internal sealed class JsonSerializationError : JsonException
{
	private readonly string path;

	/// <summary>
	/// Initializes a new instance of the <see cref="JsonSerializationError" /> class.
	/// </summary>
	public JsonSerializationError() { }
	/// <summary>
	/// Initializes a new instance of the <see cref="JsonSerializationError" /> class.
	/// </summary>
	/// <param name="message">The exception message.</param>
	public JsonSerializationError(string message) : base(message) {}
	/// <summary>
	/// Initializes a new instance of the <see cref="JsonSerializationError" /> class.
	/// </summary>
	/// <param name="message">The exception message.</param>
	/// <param name="innerException">The root cause exception.</param>
	public JsonSerializationError(string message, Exception innerException) : base(message, innerException) {}

	/// <summary>
	/// Initializes a new instance of the <see cref="JsonSerializationError" /> class.
	/// </summary>
	/// <param name="info">The info.</param>
	/// <param name="context">The context.</param>
	public JsonSerializationError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(info, context) {}

	/// <summary>
	/// Initializes a new instance of the <see cref="JsonSerializationError" /> class.
	/// </summary>
	/// <param name="message">The exception message.</param>
	/// <param name="path">The path where the error occurred.</param>
	/// <param name="innerException">The root cause exception.</param>
	public JsonSerializationError(string message, string path, Exception innerException)
		: base(message, innerException)
	{
		// Path is kept only in memory; serialized instances come back with a null path because the
		// info constructor does not restore it.
		this.path = path;
	}

	/// <summary>
	/// Gets the path.
	/// </summary>
	public string Path
	{
		get { return path; }
	}

	#region Internal

	/// <summary>
	/// Creates a new instance of the exception.
	/// </summary>
	/// <param name="a">The writer.</param>
	/// <param name="b">The exception message.</param>
	/// <param name="c">The inner exception.</param>
	/// <returns>The Json exception.</returns>
	internal static JsonSerializationError Create(JsonWriter a, string b, Exception c)
	{
		// Takes the path from the writer's current position.
		return Create(a.GetPath(), b, c);
	}

	/// <summary>
	/// Creates a new instance of the exception.
	/// </summary>
	/// <param name="a">The path.</param>
	/// <param name="b">The exception message.</param>
	/// <param name="c">The root cause exception.</param>
	internal static JsonSerializationError Create(string a, string b, Exception c)
	{
		// The path is put into the message text as well as kept in Path.
		b = PathSegment.BuildMessage(null, a, b);
		return new JsonSerializationError(b, a, c);
	}
	#endregion
}
