using Aspose.OMR.Generation.Designers;
using System.Drawing;

namespace Aspose.OMR.Generation.OverflowActions
{
	/// <summary>
	/// 枠外になった時の処理
	/// </summary>
    public class Wrap : OverflowAction
    {
		/// <summary>
		/// 座標を移動した時に一行分前開放させるアクションの類
		/// </summary>
		/// <param name="area"></param>
		private delegate void RectangleHandler(Rectangle area);



		/// <summary>
		/// 座標を移動した時に一行分前開放させる
		/// </summary>
		private RectangleHandler _inlineMoveEvent;

		/// <summary>
		/// 移動方向判定用インスタンス
		/// </summary>
		private MovementVectors.BaseMovementVector _movementVector;

		/// <summary>
		/// デザイン担当デザイン
		/// </summary>
		private DesignDirector _designDirector;

		/// <summary>
		/// 親要素デザイン
		/// </summary>
		private ParentElementDesigner _element;

		/// <summary>
		/// オーバーフロー原因 
		/// </summary>
		private Wrap _anchor;

		/// <summary>
		/// ページ設定
		/// </summary>
		private GlobalPageSettings _globalPageSettings;

		/// <summary>
		/// overflow detection in nested context
		/// </summary>
		private bool _overflowNestedContext;



		/// <summary>
		/// 座標を移動した時に一行分前開放させる
		/// </summary>
		private event RectangleHandler InLineMoveEvent { add => _inlineMoveEvent = (RectangleHandler)System.Delegate.Combine(_inlineMoveEvent, value); remove => _inlineMoveEvent = (RectangleHandler)System.Delegate.Remove(_inlineMoveEvent, value); }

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
		/// 親要素デザイン
		/// </summary>
		private Aspose.OMR.Generation.Designers.ParentElementDesigner Element { get => _element; set => _element = value; }

		/// <summary>
		/// オーバーフロー原因 
		/// </summary>
		private Aspose.OMR.Generation.OverflowActions.Wrap Anchor { get => _anchor; set => _anchor = value; }

		/// <summary>
		/// ページ設定
		/// </summary>
		private Aspose.OMR.Generation.GlobalPageSettings GlobalPageSettings { get => _globalPageSettings; set => _globalPageSettings = value; }

		/// <summary>
		/// overflow detection in nested context
		/// </summary>
		internal bool IsNested() => _overflowNestedContext;

		/// <summary>
		/// overflow detection in nested context
		/// </summary>
		internal void SetNested(bool value) => _overflowNestedContext = value;



		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Wrap()
		{

		}



		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="movementVector"></param>
		/// <param name="designDirector"></param>
		/// <param name="element"></param>
		/// <param name="parentElementDesigner"></param>
		/// <param name="globalPageSettings"></param>
		internal void Initialize(MovementVectors.BaseMovementVector movementVector, DesignDirector designDirector, ParentElementDesigner element, ParentElementDesigner parentElementDesigner, GlobalPageSettings globalPageSettings)
		{
			Element = element;
			SetMovementVector(movementVector);
			DesignDirector = designDirector;
			GlobalPageSettings = globalPageSettings;

			SetAnchorFromOverflowAction(parentElementDesigner?.OverflowAction);
		}


		/// <summary>
		/// デザインの実施
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		internal override BaseElementDesigner CreateElementDesigner(Config.BaseConfig config)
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
		internal override CoordinateMapping.CoordinateMap MapCoordinates(Config.BaseConfig config, ref Rectangle rectangle, BaseElementDesigner currentDesigner)
		{
			BaseElementDesigner baseElementDesigner;
			var currentRectangle = rectangle;

			if (currentDesigner is ParentElementDesigner)
			{
				// Only parent designers set this handler; when a child moves to a new line, it
				// updates this wrap's rectangle and, unless nested, tells the enclosing wrap too.
				_inlineMoveEvent = area =>
				{
					currentRectangle = area;

					if (!IsNested())
					{
						Anchor?._inlineMoveEvent?.Invoke(area);
					}
				};
			}

			var coordinateMap = new CoordinateMapping.CoordinateMap(currentRectangle);
			var coordinate = currentDesigner.Allocate(coordinateMap);
			// The handler may have replaced currentRectangle during Allocate, so the caller gets
			// the moved area.
			rectangle = currentRectangle;

			var ancestorXYPoint = currentDesigner.GetClosestCursorProvider();
			// With no cursor provider the element cannot be moved, so it stays where it was
			// allocated.
			if (ancestorXYPoint == null)
			{
				return coordinate;
			}


			var startPoint = GetMovementVector().GetLastPoint(rectangle);

			if (!TryGetFitted(coordinate, rectangle, out Rectangle margin))
			{
				return coordinate;
			}

			var endPoint = GetMovementVector().GetLastPoint(margin);

			// Wrapping happens only when the used end runs past the rectangle's end on the primary
			// axis; ending at or before it keeps the layout.
			if (GetMovementVector().IsLaterPrimary(startPoint, endPoint) || GetMovementVector().GetPrimaryValue(startPoint) == GetMovementVector().GetPrimaryValue(endPoint))
			{
				return coordinate;
			}

			// Answer layouts are never wrapped onto new space.
			if ((Element != null) && Element is IAnswerLayout)
			{
				return coordinate;
			}

			if (!ancestorXYPoint.TryGetNextCell(coordinate, out rectangle))
			{
				return coordinate;
			}


			// Listeners are told of the new area before the element is designed again there.
			_inlineMoveEvent?.Invoke(rectangle);

			baseElementDesigner = CreateElementDesigner(config);

			// The element is re-laid in the new rectangle with a fresh designer; this repeats
			// until it fits or cannot move.
			return MapCoordinates(config, ref rectangle, baseElementDesigner);
		}


		/// <summary>
		/// 子への移動 
		/// </summary>
		/// <param name="coordinateMap"></param>
		/// <param name="rectangle"></param>
		/// <param name="margin"></param>
		/// <returns></returns>
		internal override bool TryGetFitted(CoordinateMapping.CoordinateMap coordinateMap, Rectangle rectangle, out Rectangle margin)
		{
			return coordinateMap.TryGetUnder(rectangle, GetMovementVector(), out margin);
		}



		/// <summary>
		/// 親オーバーフロー動作
		/// </summary>
		/// <param name="overflowAction"></param>
		private void SetAnchorFromOverflowAction(OverflowAction overflowAction)
		{
			// Only a parent that also wraps becomes the anchor; with any other action, moves are
			// not passed upward.
			if (!(overflowAction is Wrap wrap))
			{
				return;
			}

			Anchor = wrap;
		}
    }
}
