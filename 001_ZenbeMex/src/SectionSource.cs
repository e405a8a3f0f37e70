/*
 * The section and header enumerators both start from the owner's GetSections result, read once
 * when each is created.
 */
using System.Collections;

internal sealed partial class SectionSource
{
	private sealed partial class SectionEnumerable : IEnumerable
	{
		internal sealed partial class SectionEnumerator : IEnumerator
		{
			internal SectionEnumerator(SectionSource owner)
			{
				this.sections = owner.GetSections();
			}
		}
	}

	private sealed partial class HeaderEnumerable : IEnumerable
	{
		internal sealed partial class HeaderEnumerator : IEnumerator
		{
			/// <summary>
			/// This one takes the section list too; no separate header source is read here.
			/// </summary>
			internal HeaderEnumerator(SectionSource owner)
			{
				this.sections = owner.GetSections();
			}
		}
	}
}
