/*
 * Exposes one pivot item, forwarding its hidden flag, index, name and typed value getters to the
 * underlying item. The wrapper holds no state of its own, so two wrappers over the same item see
 * each other's changes.
 */
using System;
using System.Diagnostics;

using Aspose.Cells;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPivotItem
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ItemValue itemCore;

		internal GridPivotItem(ItemValue item)
		{
			itemCore = item;
		}

		public bool IsHidden
		{
			get
			{
				return itemCore.GetIsHidden();
			}
			set
			{
				itemCore.SetIsHidden(value);
			}
		}

		public void Move(int count)
		{
			itemCore.Move(count);
		}

		public string GetStringValue()
		{
			return itemCore.GetStringValue();
		}

		public double GetDoubleValue()
		{
			return itemCore.GetDoubleValue();
		}

		public DateTime GetDateTimeValue()
		{
			return itemCore.GetDateTimeValue();
		}

		public object Value => itemCore.GetValue();

        public string Name => itemCore.GetName();

        public int Index
		{
			get
			{
				return itemCore.GetIndex();
			}
			set
			{
				itemCore.SetIndex(value);
			}
		}
	}
}
