/// <summary>
/// Field result whose Kind is Arguments and which owns one ArgumentList2, created with it and
/// returned by GetContent.
/// </summary>
internal sealed class LayoutContext6 : FieldResult
{
	private readonly ArgumentList2 mContent;

	internal LayoutContext6()
	{
		mContent = new ArgumentList2();
	}

	internal ArgumentList2 GetContent() { return mContent; }

	internal override ModeFlag2 Kind
	{
		get
		{
			return ModeFlag2.Arguments;
		}
	}
}
