/*
 * Empty abstract base type that can be instantiated only through a derived class.
 */
namespace ZenbeMex.Replacing
{
	abstract class jFt
	{
		protected jFt()
		{
		}
	}
}
