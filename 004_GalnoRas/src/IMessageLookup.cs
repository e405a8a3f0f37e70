/// <summary>
/// Returns the message text for an integer identifier.
/// </summary>
internal interface IMessageLookup
{
	string GetMessage(int id);
}
