/*
 * Keeps one shared property bag of default values, stored by integer key through ajlu. Keys 11 and
 * 15 to 19 get no entry here.
 */
using ZenbeMex;

internal sealed class DefaultSettings4 : EmptyPropertyBag
{
	private DefaultSettings4()
	{
		this.ajlu(0, 0);
		this.ajlu(1, ParagraphAlignment.Left);
		this.ajlu(2, 914400);
		this.ajlu(3, true);
		this.ajlu(4, (ChoiceSetSeventeen)3);
		this.ajlu(5, false);
		this.ajlu(6, 0);
		this.ajlu(7, false);
		this.ajlu(8, 0);
		this.ajlu(9, 0);
		this.ajlu(10, false);
		this.ajlu(12, new ConstantNode());
		this.ajlu(13, new ExactSpacing());
		this.ajlu(14, new ExactSpacing());
		this.ajlu(20, null);
	}

	/// <summary>
	/// Every caller receives the same instance, built once when the class initialises.
	/// </summary>
	internal static DefaultSettings4 GetInstance()
	{
		return DefaultSettings4.instance;
	}

	private static readonly DefaultSettings4 instance = new DefaultSettings4();
}
