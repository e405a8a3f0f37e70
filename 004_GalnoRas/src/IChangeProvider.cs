/*
 * Supplies change collections for each change type, plus the overall result node.
 */
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface IChangeProvider
{
	IChangeCollection GetChanges(ChangeType changeType);

	INamedNode2 GetResult();
}
