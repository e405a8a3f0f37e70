/*
 * Filters children by weight and reports CellEdge.Main as its kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenbeMex
{
	internal sealed partial class ItemFilterLayout : ItemFilterBase
	{
		public ItemFilterLayout()
		{
		}

		protected override CellEdge Kind
		{
			get
			{
				return CellEdge.Main;
			}
		}

		protected override IEnumerable<ItemCollection3> FilterByWeight(IEnumerable<ItemCollection3> children, IDictionary<int, float> weights)
		{
			// Where defers the filter, so djgb runs only as the result is enumerated, with the
			// dictionary held by reference in FilterState.
			FilterState filterState = new FilterState();
			filterState.Weights = weights;
			return children.Where(new Func<ItemCollection3, bool>(filterState.djgb));
		}

		private sealed partial class FilterState
		{
			public FilterState()
			{
			}

			public IDictionary<int, float> Weights;

			public Func<ILayoutItem, bool> Predicate;
		}
	}
}
