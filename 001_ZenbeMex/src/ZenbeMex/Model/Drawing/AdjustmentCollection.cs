using System.Collections.Generic;
using System.Diagnostics;

namespace ZenbeMex.Model.Drawing
{
	/// <summary>
	/// Represents a collection of <see cref="T:ZenbeMex.Model.Drawing.Adjustment" /> objects.
	/// </summary>
	public class AdjustmentCollection
	{
		/// <summary>
		/// Gets the item at a specified index. Read-only.
		/// </summary>
		public Adjustment this[int index] => adjustments[index];

		/// <summary>
		/// Represents the number of adjustments held by this collection. Read-only.
		/// </summary>
		public int Count => adjustments.Count;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ZenbeMex.Model.Drawing.AdjustmentCollection" /> class.
		/// </summary>
		internal AdjustmentCollection()
		{ }

		/// <summary>
		/// Adds an adjustment to this collection.
		/// </summary>
		internal void v(Adjustment adjustment)
		{
			// Nothing is checked on add, so duplicates and nulls are accepted. Items keep the
			// order in which they were added, and the indexer reads them in that order.
			adjustments.Add(adjustment);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<Adjustment> adjustments = new List<Adjustment>();
	}
}
