using System.Drawing;



namespace Aspose.OMR.Generation.OverflowActions
{
	/// <summary>
	/// クリップを実施しない
	/// </summary>
    public class NoClip : OverflowAction
    {
		/// <summary>
		/// デザイン担当デザイン
		/// </summary>
		private Designers.DesignDirector _designDirector;

		/// <summary>
		/// ページ設定
		/// </summary>
		private GlobalPageSettings _globalPageSettings;

		/// <summary>
		/// 親要素デザイン
		/// </summary>
		private Designers.ParentElementDesigner _element;



		/// <summary>
		/// デザイン担当デザイン
		/// </summary>
		private Aspose.OMR.Generation.Designers.DesignDirector DesignDirector { get => _designDirector; set => _designDirector = value; }

		/// <summary>
		/// ページ設定
		/// </summary>
		private Aspose.OMR.Generation.GlobalPageSettings GlobalPageSettings { get => _globalPageSettings; set => _globalPageSettings = value; }

		/// <summary>
		/// 親要素デザイン
		/// </summary>
		private Aspose.OMR.Generation.Designers.ParentElementDesigner Element { get => _element; set => _element = value; }



		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NoClip()
		{

		}



		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="globalPageSettings"></param>
		/// <param name="designDirector"></param>
		/// <param name="element"></param>
		internal void Initialize(GlobalPageSettings globalPageSettings, Designers.DesignDirector designDirector, Designers.ParentElementDesigner element)
		{
			GlobalPageSettings = globalPageSettings;
			DesignDirector = designDirector;
			Element = element;
		}



		/// <summary>
		/// デザインの実施
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		internal override Designers.BaseElementDesigner CreateElementDesigner(Config.BaseConfig config)
		{
			var builder = DesignDirector.CreateBuilder(GlobalPageSettings.Overflow, config, Element);

			var designer = DesignDirector.CreateDesigner(builder, config, Element);

			return designer;
		}


		/// <summary>
		/// 座標を算出 
		/// </summary>
		/// <param name="config"></param>
		/// <param name="rectangle"></param>
		/// <param name="currentDesigner"></param>
		/// <returns></returns>
		internal override CoordinateMapping.CoordinateMap MapCoordinates(Config.BaseConfig config, ref Rectangle rectangle, Designers.BaseElementDesigner currentDesigner)
		{
			var coordinateMap = new CoordinateMapping.CoordinateMap(rectangle);
			// No child context or validator is added, so content is drawn even where it exceeds
			// the rectangle.
			var coord = currentDesigner.Allocate(coordinateMap);

			return coord;
		}


		/// <summary>
		///  現在の範囲から移動可能な範囲を戻す 
		/// </summary>
		/// <param name="coordinateMap"></param>
		/// <param name="rectangle"></param>
		/// <param name="margin"></param>
		/// <returns></returns>
		internal override bool TryGetFitted(CoordinateMapping.CoordinateMap coordinateMap, Rectangle rectangle, out Rectangle margin)
		{
			// The whole used total is returned, regardless of the rectangle passed in.
			return coordinateMap.TryGetTotal(out margin);
		}
    }
}
