namespace Aspose.OMR.Generation
{
	/// <summary>
	/// 定義ポイント設定
	/// ドキュメント上のリセット設定を定義する
	/// </summary>
	public class ReferencePointsSettings
	{
		/// <summary>
		/// Offset
		/// </summary>
		private BaseOffset _offset;

		/// <summary>
		/// 回転マーカーポジション
		/// </summary>
		private RotationPointPosition _rotationPointPosition;



		/// <summary>
		/// 基本コンストラクタ
		/// </summary>
		public ReferencePointsSettings()
		{
			// Offsets default to pixel units; a different BaseOffset can be assigned through
			// Offset.
			Offset = new PixelOffset();
		}



		/// <summary>
		/// Offset
		/// </summary>
		public BaseOffset Offset { get => _offset; set => _offset = value; }

		/// <summary>
		/// 回転マーカーポジション
		/// </summary>
		public RotationPointPosition RotationMarkerPosition { get => _rotationPointPosition; set => _rotationPointPosition = value; }
	}
}
