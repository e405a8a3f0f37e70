/*
 * Story variant that reports StoryType.Comments and returns false from pU5iFK. Its two GUZ lookups
 * and its XUQ creation pass straight to n(), B() and M.
 */
namespace ZenbeMex
{
	sealed class yU5
		: pU5
	{
		internal yU5(lU5 owner)
			: base(owner)
		{
		}

		internal override GUZ CUZiFX()
		{
			return this.n().CUZiFX();
		}

		internal override GUZ CUZiFF()
		{
			return ((WUZ)this).B().CUZiFF();
		}

		internal override StoryType pU5iFT()
		{
			return StoryType.Comments;
		}

		internal override bool pU5iFK()
		{
			return false;
		}

		internal override XUQ pU5iFY(uUi context)
		{
			return this.M(context);
		}
	}
}
