internal sealed partial class TimingFunctionValue : ValueNodeBase
{
	/// <summary>
	/// Immutable set of four float sides, fixed in the constructor.
	/// </summary>
	public sealed class Padding
	{
		private readonly float bottom;

		private readonly float top;

		private readonly float right;

		private readonly float left;

		/// <summary>
		/// The arguments come in left, top, right, bottom order, which is not the order the fields
		/// are declared in.
		/// </summary>
		public Padding(float left, float top, float right, float bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		public float GetLeft()
		{
			return left;
		}

		public float GetTop()
		{
			return top;
		}

		public float GetRight()
		{
			return right;
		}

		public float GetBottom()
		{
			return bottom;
		}
	}

	private Padding padding;

	private ImageFormatKind fill;

	/// <summary>
	/// Builds a new instance on every call by passing value to the private constructor.
	/// </summary>
	internal static TimingFunctionValue Create(ValueBase value)
	{
		return new TimingFunctionValue(value);
	}

	public ImageFormatKind GetFill()
	{
		return fill;
	}

	public Padding GetPadding()
	{
		return padding;
	}
}
