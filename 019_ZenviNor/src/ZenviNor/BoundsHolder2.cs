/*
 * Holds one Rectangle value, exposed through a plain getter and setter.
 */
namespace ZenviNor
{
	internal sealed class BoundsHolder2 : ShapeBase2
	{
		private Rectangle bounds;

		public Rectangle GetBounds()
		{
			return bounds;
		}

		public void SetBounds(Rectangle value)
		{
			bounds = value;
		}
	}
}
