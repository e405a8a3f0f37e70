using ZenbeMex.Drawing;
using System.Diagnostics;

namespace ZenbeMex.Model.Drawing
{
	/// <summary>
	/// Specifies a single adjustment for an autoshape.
	/// </summary>
	public class Adjustment
	{
		/// <summary>
		/// Specifies the name of the adjustment.
		/// </summary>
		public string Name => name;

		/// <summary>
		/// Gets or sets the value of the adjustment.
		/// </summary>
		public int Value
		{
			get
			{
				return adjustmentValue;
			}
			set
			{
				// Setting the same value again returns here, so nothing is written back to the
				// shape and no update work runs.
				if (adjustmentValue != value)
				{
					adjustmentValue = value;
					// The new value takes one of two paths: it is written into the adjustment's
					// own element, or it is stored on the shape by index. Which one applies
					// depends on the shape.
					if (shape.EK())
					{
						// The element path rewrites the element twice, once from a formatted
						// string and once from a converted value. Both writes happen only after
						// the cached value changes.
						element.n(string.Format(CCB.O(910480882), value));
						element.t(og.p(value));
					}
					else
					{
						KUH.z(index, value, shape);
					}
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ZenbeMex.Model.Drawing.Adjustment" /> class.
		/// </summary>
		internal Adjustment(string name, int value, xH element, ShapeBase shape)
		{
			// Adjustments built by this constructor keep index at its default of zero. They rely
			// on element rather than index.
			this.name = name;
			adjustmentValue = value;
			this.element = element;
			this.shape = shape;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ZenbeMex.Model.Drawing.Adjustment" /> class.
		/// </summary>
		internal Adjustment(int index, int value, ShapeBase shape)
        {
            this.index = index;
            // Adjustments built by index take their name from that index, and element stays null.
            // They must therefore take the index path in the setter.
            name = string.Format(CCB.O(910408713), this.index);
            adjustmentValue = value;
            this.shape = shape;
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int adjustmentValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int index;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string name;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly xH element;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ShapeBase shape;
	}
}
