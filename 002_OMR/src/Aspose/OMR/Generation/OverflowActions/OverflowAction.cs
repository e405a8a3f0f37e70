using System.Drawing;

namespace Aspose.OMR.Generation.OverflowActions
{
	/// <summary>
	/// 範囲外に出た時どうするか 
	/// </summary>
	public abstract class OverflowAction
    {
		/// <summary>
		/// デザインの実施
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		internal abstract Designers.BaseElementDesigner CreateElementDesigner(Config.BaseConfig config);


		/// <summary>
		/// 座標を算出 
		/// </summary>
		/// <param name="config"></param>
		/// <param name="rectangle"></param>
		/// <param name="currentDesigner"></param>
		/// <returns></returns>
		internal abstract CoordinateMapping.CoordinateMap MapCoordinates(Config.BaseConfig config, ref Rectangle rectangle, Designers.BaseElementDesigner currentDesigner);


		/// <summary>
		/// 子への移動 
		/// </summary>
		/// <param name="coordinateMap"></param>
		/// <param name="rectangle"></param>
		/// <param name="margin"></param>
		/// <returns></returns>
		internal abstract bool TryGetFitted(CoordinateMapping.CoordinateMap coordinateMap, Rectangle rectangle, out Rectangle margin);
	}
}
