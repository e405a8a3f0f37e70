/// <summary>
/// Packs two flag sets into one HandleToken: the top 12 bits come from LayoutFlags (mask -1048576)
/// and the low 20 bits from ModeKind4. The test methods check those halves separately. IsMarked
/// checks bits 24 and 25 of the high part.
/// </summary>
internal sealed class FlagHelper
{
	internal static HandleToken Combine(LayoutFlags layout, ModeKind4 mode)
	{
		return (HandleToken)((int)layout & -1048576 | ((int)mode & 0xFFFFF));
	}

	internal static bool ContainsFlags(HandleToken token, ModeKind4 mode)
	{
		int num = (int)mode & 0xFFFFF;
		return ((int)token & num) == num;
	}

	internal static bool HasAnyFlag(HandleToken token, LayoutFlags layout)
	{
		return ((int)token & -1048576 & (int)layout) != 0;
	}

	internal static bool IsMarked(HandleToken token)
	{
		return ((int)token & -1048576 & 0x3000000) != 0;
	}

	internal static bool HasBit20(ModeKind4 mode)
	{
		return (mode & (ModeKind4)1048576L) != 0;
	}

	internal static bool HasLowBit(LayoutFlags layout)
	{
		return (layout & (LayoutFlags)1) != 0;
	}
}
