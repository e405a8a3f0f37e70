/*
 * Empty abstract base type; its protected constructor means only derived classes can create
 * instances.
 */
namespace ZenbeMex;

internal abstract class Identifier
{
	protected Identifier()
	{
	}
}
