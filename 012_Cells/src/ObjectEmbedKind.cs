/// <summary>
/// Two embed kinds: Link is 0 and FileAttachment is 1.
/// </summary>
internal enum ObjectEmbedKind
{
	Link,
	FileAttachment
}
