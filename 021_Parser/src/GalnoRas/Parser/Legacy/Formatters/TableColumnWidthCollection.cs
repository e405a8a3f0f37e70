/*
 * Sparse map from column index to an optional width, where a missing entry means no width is set.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Formatters
{
    #pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableColumnWidthCollection
    {
        private readonly Dictionary<int, int?> _widths;

        public TableColumnWidthCollection()
        {
            this._widths = new Dictionary<int, int?>();
        }

		/// <summary>
		/// Reading an unknown column gives null instead of throwing, and assigning null removes the
		/// entry, so null and absent are the same state.
		/// </summary>
		public int? this[int index]
		{
			get
			{
				return this._widths.ContainsKey(index) ? this._widths[index] : null;
			}

			set
			{
				if (value == null)
				{
					this._widths.Remove(index);
				}
				else
				{
					this._widths[index] = value;
				}
			}
		}

		public void Clear()
		{
			this._widths.Clear();
		}
    }
    #pragma warning restore 1591
}
