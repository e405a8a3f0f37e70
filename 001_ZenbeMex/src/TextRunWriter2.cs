/*
 * Holds a string and writes it into a DocumentBuilder when configured through IBuilderConfigurer.
 */
using ZenbeMex;

internal class TextRunWriter2 : IBuilderConfigurer
{
	private readonly string text;

	internal TextRunWriter2(string text)
	{
		this.text = text;
	}

	void IBuilderConfigurer.Configure(DocumentBuilder builder)
	{
		builder.Write(text);
	}
}
