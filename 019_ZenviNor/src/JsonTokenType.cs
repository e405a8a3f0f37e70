/// <summary>
/// Values match the token types of the Json.NET reader, so order and numbers must stay as they are.
/// </summary>
internal enum JsonTokenType {
    /// <summary>
    /// No token type has been specified.
    /// </summary>
    None = 0,

    /// <summary>
    /// A JSON object start token.
    /// </summary>
    StartObject = 1,

    /// <summary>
    /// A JSON array start token.
    /// </summary>
    StartArray = 2,

    /// <summary>
    /// Start of a JavaScript constructor such as new Date().
    /// </summary>
    StartConstructor = 3,

    /// <summary>
    /// The JSON property's name.
    /// </summary>
    PropertyName = 4,

    /// <summary>
    /// A comment.
    /// </summary>
    Comment = 5,

    /// <summary>
    /// Raw JSON.
    /// </summary>
    Raw = 6,

    /// <summary>
    /// An integer.
    /// </summary>
    Integer = 7,

    ///  <summary>
    /// A float.
    ///  </summary>
    Float = 8,

    /// <summary>
    /// A string.
    /// </summary>
    String = 9,

    /// <summary>
    /// A boolean.
    /// </summary>
    Boolean = 10,

    /// <summary>
    /// A null JSON type token. A token that represents a <see langword="null" />.
    /// </summary>
    Null = 11,

    /// <summary>
    /// An undefined JSON type token.
    /// </summary>
    Undefined = 12,

    /// <summary>
    /// A JSON object end token.
    /// </summary>
    EndObject = 13,

    /// <summary>
    /// A JSON array end token.
    /// </summary>
    EndArray = 14,

    /// <summary>
    /// End of a JavaScript constructor.
    /// </summary>
    EndConstructor = 15,

    /// <summary>
    /// A date value.
    /// </summary>
    Date = 16,

    /// <summary>
    /// Raw bytes, such as base64 data.
    /// </summary>
    Bytes = 17,
}
