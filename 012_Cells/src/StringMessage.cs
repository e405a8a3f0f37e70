/// <summary>
/// Wraps text in a version-213 message whose buffer is two bytes per character plus four.
/// </summary>
internal sealed class StringMessage : HeaderBase
{
	internal StringMessage(string text)
	{
		this.version = 213;
		int num = text.Length * 2 + 4;
		this.buffer = new byte[num];
		int num2 = 0;
		num2 = BufferWriter.WriteString(this.buffer, num2, text);
	}
}
