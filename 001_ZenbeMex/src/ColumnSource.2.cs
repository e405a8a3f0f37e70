/*
 * Column and width enumerators over one owner both read GetColumns once, when created.
 */
using System.Collections;

internal sealed partial class ColumnSource
{
	private sealed partial class ColumnEnumerable : IEnumerable
	{
		internal sealed partial class ColumnEnumerator : IEnumerator
		{
			internal ColumnEnumerator(ColumnSource owner)
			{
				this.columns = owner.GetColumns();
			}
		}
	}

	private sealed partial class WidthEnumerable : IEnumerable
	{
		internal sealed partial class WidthEnumerator : IEnumerator
		{
			/// <summary>
			/// The width enumerator starts from the same GetColumns result as the column
			/// enumerator.
			/// </summary>
			internal WidthEnumerator(ColumnSource owner)
			{
				this.columns = owner.GetColumns();
			}
		}
	}
}
