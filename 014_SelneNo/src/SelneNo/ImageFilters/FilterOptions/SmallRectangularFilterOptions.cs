/*
 * Declares no settings of its own; only its type sets it apart from other FilterOptionsBase
 * options.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
	public class SmallRectangularFilterOptions : FilterOptionsBase
	{
	}
}
