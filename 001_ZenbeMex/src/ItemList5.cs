/// <summary>
/// Abstract base over an ordered List of T0, with bounds left to subclasses. Adding, removing and
/// both replace methods are virtual, and AddItems routes each element through AddItem so overrides
/// also see bulk additions.
/// </summary>
internal abstract class ItemList5<T0>
{
		private readonly System.Collections.Generic.List<T0> items;
		public abstract System.Drawing.RectangleF GetBounds();

		protected ItemList5()
		{
			items = new System.Collections.Generic.List<T0>();
		}

		protected ItemList5(System.Collections.Generic.List<T0> list)
		{
			// Uses the caller's list itself, so later changes on either side are shared.
			items = list;
		}

		public System.Collections.Generic.IReadOnlyList<T0> Items()
		{
			// The returned view is the live list, so it reflects later changes.
			return items;
		}

		public virtual void AddItem(T0 item)
		{
			items.Add(item);
		}

		public virtual bool RemoveItem(T0 item)
		{
			return items.Remove(item);
		}

		public virtual bool ReplaceItem(T0 oldItem, T0 newItem)
		{
			int index = items.IndexOf(oldItem);
			if (index != -1)
			{
				// Remove drops the first equal item, which is the one IndexOf found, so the new
				// item takes its position; only the first match is replaced.
				items.Remove(oldItem);
				items.Insert(index, newItem);
				return true;
			}

			return false;
		}

		public virtual bool ReplaceWithItems(T0 oldItem, System.Collections.Generic.IReadOnlyCollection<T0> newItems)
		{
			int index = items.IndexOf(oldItem);
			if (index != -1)
			{
				items.Remove(oldItem);
				// The new items start at the old item's position; an empty collection just removes
				// the old item.
				items.InsertRange(index, newItems);
				return true;
			}

			return false;
		}

		public void AddItems(System.Collections.Generic.IEnumerable<T0> source)
		{
			foreach (T0 item in source)
				AddItem(item);
		}

		public void SortItems(System.Comparison<T0> comparison)
		{
			items.Sort(comparison);
		}

		public void ClearItems()
		{
			items.Clear();
		}
}
