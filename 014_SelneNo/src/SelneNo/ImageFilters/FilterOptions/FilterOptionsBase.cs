/*
 * Common abstract base for filter option classes; being abstract, it cannot be created directly.
 */
namespace SelneNo.ImageFilters.FilterOptions
{
	public abstract class FilterOptionsBase
	{
		protected FilterOptionsBase()
		{
		}
	}
}
