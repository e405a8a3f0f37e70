/// <summary>
/// Message carrying an int id, a byte payload and a long timestamp.
/// </summary>
internal interface MessageBase
{
	int Id();

	byte[] Payload();

	long Timestamp();
}
