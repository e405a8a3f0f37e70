/*
 * Named holder whose change type can be read and set.
 */
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface IChangeTypeHolder2
{
	string Name();

	ChangeType GetChangeType();

	void SetChangeType(ChangeType changeType);
}
