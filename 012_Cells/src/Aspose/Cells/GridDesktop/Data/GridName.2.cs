/*
 * Wraps a NameEntry and exposes its Text, RefersTo and SheetIndex as properties whose getters and
 * setters each forward to one entry method; ToString also defers to the entry.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridName
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NameEntry entry;

		public string Text
		{
			get
			{
				return entry.bjed();
			}
			set
			{
				entry.bjdv(value);
			}
		}

		public string RefersTo
		{
			get
			{
				return entry.bjeb();
			}
			set
			{
				entry.bjdy(value);
			}
		}

		public int SheetIndex
		{
			get
			{
				return entry.bjep();
			}
			set
			{
				entry.bjdq(value);
			}
		}

		/// <summary>
		/// Internal, so only code inside the assembly can wrap an entry.
		/// </summary>
		internal GridName(NameEntry name)
		{
			entry = name;
		}

		public override string ToString()
		{
			return entry.ToString();
		}
	}
}
