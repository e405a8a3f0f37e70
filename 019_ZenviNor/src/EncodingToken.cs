/// <summary>
/// Kinds of token in a serialized encoding: binary data, list and dictionary delimiters, map keys,
/// whitespace and scalar values.
/// </summary>
[StringValue]
internal enum EncodingToken {

	Binary,

	StartList,

	EndList,

	StartDict,

	EndDict,

	MapKey,

	Whitespace,

	Integer,

	Double,

	Boolean
}
