/*
 * Provides a list of ComponentValue2 items together with their TokenGroup provider.
 */
using System.Collections.Generic;

internal interface IItemProvider
{
	List<ComponentValue2> Items();

	TokenGroup Provider();
}
