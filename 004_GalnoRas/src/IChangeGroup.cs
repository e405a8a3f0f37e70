/*
 * Styled change that holds child changes: it counts them, lists them with an optional recursive
 * flag, adds them with a merge flag, and replaces one with another.
 */
using System.Collections;
using System.Collections.Generic;

internal interface IChangeGroup : IStyledChange, IEnumerable
{
	int Count();

	IStyledChange[] GetChildren(bool recursive);

	IStyledChange[] GetAll();

	void Add(IStyledChange change, bool merge);

	void Replace(IStyledChange oldChange, IStyledChange newChange);
}
