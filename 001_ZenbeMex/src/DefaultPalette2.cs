/// <summary>
/// Gives PropertyCopyingFilter four fixed constructor strings fetched from StringTable.
/// </summary>
internal sealed class DefaultPalette2 : PropertyCopyingFilter
{
	internal DefaultPalette2() : base(StringTable.Get(1247611636), StringTable.Get(1247619045), StringTable.Get(1247617030), StringTable.Get(1247619012))
	{
	}
}
