/*
 * Change group that also carries a CellMergeKind value through Items and SetItems.
 */
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface IChangeCollection : IChangeGroup, IStyledChange, IEnumerable
{
	CellMergeKind Items();

	void SetItems(CellMergeKind items);
}
