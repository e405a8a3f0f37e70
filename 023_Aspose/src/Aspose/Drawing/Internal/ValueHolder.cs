/*
 * Wraps one mutable int, starting at zero, behind a getter and setter overload pair.
 */
namespace Aspose.Drawing.Internal
{
	internal sealed class ValueHolder
	{
		private int value;

		public ValueHolder()
		{
		}

		public int Value()
		{
			return this.value;
		}

		public void Value(int newValue)
		{
			this.value = newValue;
		}
	}
}
