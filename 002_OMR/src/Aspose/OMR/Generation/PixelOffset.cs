namespace Aspose.OMR.Generation
{
	/// <summary>
	/// ピクセルでオフセットする
	/// </summary>
    public class PixelOffset : BaseOffset
	{
		/// <summary>
		/// コンストラクタ
		/// （既定コンストラクタ）
		/// </summary>
		public PixelOffset()
		{

		}



		/// <summary>
		/// 下限
		/// </summary>
		/// <param name="primaryFullSize"></param>
		/// <param name="secondaryFullSize"></param>
		/// <param name="referenceSize"></param>
		/// <returns></returns>
		/// <inheritdoc/>
		internal override int ComputeRowOffset(int primaryFullSize, int secondaryFullSize, int referenceSize)
		{
			// Pixel offsets ignore all sizes and return the stored side value, rounded to an int
			// by Convert.ToInt32.
			return System.Convert.ToInt32(Bottom);
		}

		/// <summary>
		/// 左限
		/// </summary>
		/// <param name="primaryFullSize"></param>
		/// <param name="secondaryFullSize"></param>
		/// <param name="referenceSize"></param>
		/// <returns></returns>
		/// <inheritdoc/>
		internal override int ComputeColumnOffset(int primaryFullSize, int secondaryFullSize, int referenceSize)
		{
			return System.Convert.ToInt32(Left);
		}

		/// <summary>
		/// 右限
		/// </summary>
		/// <param name="primaryFullSize"></param>
		/// <param name="secondaryFullSize"></param>
		/// <param name="referenceSize"></param>
		/// <returns></returns>
		/// <inheritdoc/>
		internal override int ComputeGapOffset(int primaryFullSize, int secondaryFullSize, int referenceSize)
		{
			return System.Convert.ToInt32(Right);
		}

		/// <summary>
		/// 上限
		/// </summary>
		/// <param name="primaryFullSize"></param>
		/// <param name="secondaryFullSize"></param>
		/// <param name="referenceSize"></param>
		/// <returns></returns>
		/// <inheritdoc/>
		internal override int ComputeCellOffset(int primaryFullSize, int secondaryFullSize, int referenceSize)
		{
			return System.Convert.ToInt32(Top);
		}
    }
}
