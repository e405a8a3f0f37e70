/// <summary>
/// Turns a SerializableListEntry into a result typed only as object.
/// </summary>
internal interface IEntryDeserializer
{
	object Deserialize(SerializableListEntry file);
}
