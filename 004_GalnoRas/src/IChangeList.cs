/*
 * Change group that also supplies a summary string.
 */
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface IChangeList : IChangeGroup, IStyledChange, IEnumerable
{
	string Summary();
}
