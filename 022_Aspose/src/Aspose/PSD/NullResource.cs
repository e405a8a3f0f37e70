/*
 * Declares an empty sealed class with no fields or methods.
 */
namespace Aspose.PSD
{
	internal sealed class NullResource
	{
	}
}
