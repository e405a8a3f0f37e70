/*
 * Clips an element's children to the area the element actually uses. Initialize stores the
 * movement vector, design director, page settings, graphics and parent designer that the other
 * methods read, so it has to run before them. MapCoordinates allocates the designer into a child
 * map of the given rectangle. It then narrows that child's static max size with ComputeClipArea.
 * It also registers a validator that clips the graphics to that size and marks children valid or
 * failed against it.
 */
using System.Drawing;

namespace Aspose.OMR.Generation.OverflowActions
{
	/// <summary>
	/// 枠外になった場合クリアする 
	/// </summary>
    public class Clip : OverflowAction
    {
		/// <summary>
		/// 移動方向判定用インスタンス
		/// </summary>
		private MovementVectors.BaseMovementVector _movementVector;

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
		/// 描画用
		/// </summary>
		private Graphics _gr;



		/// <summary>
		/// 移動方向判定用インスタンス
		/// </summary>
		internal Aspose.OMR.Generation.MovementVectors.BaseMovementVector GetMovementVector() => _movementVector;

		/// <summary>
		/// 移動方向判定用インスタンス
		/// </summary>
		internal void SetMovementVector(Aspose.OMR.Generation.MovementVectors.BaseMovementVector value) => _movementVector = value;

		/// <summary>
		/// デザイン担当デザイン
		/// </summary>
		private Aspose.OMR.Generation.Designers.DesignDirector DesignDirector { get => _designDirector; set => _designDirector = value; }

		/// <summary>
		/// ページ設定
		/// </summary>
		private GlobalPageSettings GlobalPageSettings { get => _globalPageSettings; set => _globalPageSettings = value; }

		/// <summary>
		/// 親要素デザイン
		/// </summary>
		private Designers.ParentElementDesigner Element { get => _element; set => _element = value; }

		/// <summary>
		/// 描画用
		/// </summary>
		private System.Drawing.Graphics Gr { get => _gr; set => _gr = value; }



		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Clip()
		{

		}



		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="movementVector"></param>
		/// <param name="designDirector"></param>
		/// <param name="globalPageSettings"></param>
		/// <param name="gr"></param>
		/// <param name="element"></param>
		internal void Initialize(MovementVectors.BaseMovementVector movementVector, Designers.DesignDirector designDirector, GlobalPageSettings globalPageSettings, Graphics gr, Designers.ParentElementDesigner element)
		{
			// The vector is stored through SetMovementVector because MapCoordinates and
			// TryGetFitted read it back through GetMovementVector.
			SetMovementVector(movementVector);
			DesignDirector = designDirector;
			GlobalPageSettings = globalPageSettings;
			Element = element;
			Gr = gr;
		}



		/// <summary>
		/// デザインの実施
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		internal override Designers.BaseElementDesigner CreateElementDesigner(Config.BaseConfig config)
		{
			// The builder is chosen from the page-wide overflow setting, not from this action, so
			// children follow GlobalPageSettings.Overflow.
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
			var nextCoordinateMap = coordinateMap.AddChildContext();
			// The validator reads GetStaticMaxSize when it runs, not when it is registered, so it
			// sees the clip area set at the end of this method if it runs after that.
			nextCoordinateMap.SetValidator((coors, coms) =>
			{
				//現在の領域外をクリアする
				var container = Gr.BeginContainer();

				var r = nextCoordinateMap.GetStaticMaxSize();

				// The clip is set inside the container opened just above, and EndContainer
				// restores the previous graphics state, so the clip lasts only for this
				// validation.
				Gr.SetClip(r);


				foreach (var co in coors)
				{
					// Entries in coors are marked valid only when their whole max size lies inside
					// the clip. Any others are neither marked valid nor failed; only their events
					// are reset.
					if (RectangleExtensions.Contains(r, co.GetMaxSize()))
					{
						co.MarkRectangleAsValid();
					}

					co.ResetAllEvents();
				}

				foreach (var com in coms)
				{
					var rect = com.GetMaxSize();

					// Entries in coms pass a looser test: a partial overlap with the clip is
					// enough to be valid, and only those wholly outside are marked failed.
					if (RectangleExtensions.Contains(r, rect) || r.IntersectsWith(rect))
					{
						com.MarkRectangleAsValid();
					}
					else
					{
						com.MarkAsFailed();
					}

					com.ResetAllEvents();
				}

				Gr.EndContainer(container);

				// The validator always reports success; the outcome is carried by the mark on each
				// entry.
				return true;
			});

			// Allocation targets the child map; the root map's total is queried only afterwards.
			currentDesigner.Allocate(nextCoordinateMap);


			// When no total is available, no clip area is computed and the child map keeps
			// whatever static max size it already had.
			if (!coordinateMap.TryGetTotal(out Rectangle margin))
			{
				return coordinateMap;
			}



			var total = ComputeClipArea(margin, rectangle, GetMovementVector());

			nextCoordinateMap.SetStaticMaxSize(total, GetMovementVector());


			return coordinateMap;
		}


		/// <summary>
		/// 領域の最大値を戻す
		/// </summary>
		/// <param name="usedMargin"></param>
		/// <param name="rectangle"></param>
		/// <param name="movementVector"></param>
		/// <returns></returns>
		internal static Rectangle ComputeClipArea(Rectangle usedMargin, Rectangle rectangle, MovementVectors.BaseMovementVector movementVector)
		{
			// Compares the last corner of the used area with that of the full rectangle. On each
			// axis where the vector reports the rectangle's last point as later, that edge is
			// pulled back to the used area's last point. For right-to-left the last point is
			// (Left, Bottom), so with rectangle Left 0 and used Left 20, IsLaterSecondary is true
			// (0 < 20) and the secondary edge is trimmed.
			var endPoint = movementVector.GetLastPoint(usedMargin);
			var maxArea = rectangle;
			var maxPoint = movementVector.GetLastPoint(maxArea);

			if (movementVector.IsLaterPrimary(maxPoint, endPoint))
			{
				maxArea = movementVector.SetLastPointPrimary(maxArea, endPoint);
			}

			if (movementVector.IsLaterSecondary(maxPoint, endPoint))
			{
				maxArea = movementVector.SetLastPointSecondary(maxArea, endPoint);
			}

			return maxArea;
		}


		/// <summary>
		/// 指定した領域のうち、与えられた領域がはみ出る場合、はみ出たsizeを返す 。
		/// </summary>
		/// <param name="coordinateMap"></param>
		/// <param name="rectangle"></param>
		/// <param name="margin"></param>
		/// <returns></returns>
		/// <inheritdoc/>
		internal override bool TryGetFitted(CoordinateMapping.CoordinateMap coordinateMap, Rectangle rectangle, out Rectangle margin)
		{
			// Fit is judged by the map's TryGetUnder along this action's movement vector.
			return coordinateMap.TryGetUnder(rectangle, GetMovementVector(), out margin);
		}
	}
}
