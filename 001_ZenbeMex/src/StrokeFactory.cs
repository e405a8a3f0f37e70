/*
 * Picks a shape wrapper: with a stroke and simple mode off, a convertible stroke gets
 * ConversionStage, otherwise a non-solid dash gets DashedStroke; every remaining case, including
 * solid unconvertible strokes, gets GuardedPathTransform.
 */
using System.Drawing.Drawing2D;

internal static class StrokeFactory {
	public static ShapeWrapper2 Create (DrawingShape shape, CollectOptions options) {
        
		if (shape.GetStroke () != null && !options.IsSimpleMode ()) {
            
			if (StrokeFactory.SupportsConversion (shape)) {
                
				return new ConversionStage (shape, options);
			}
			
			if (shape.GetStroke ().GetDashStyle () != DashStyle.Solid) {
				return new DashedStroke (shape, options);
			}
		} 
        
		return new GuardedPathTransform (shape, options);
	}

	/// <summary>
	/// Conversion is refused for a missing stroke, inset pens, non-opaque colors and round-capped
	/// dots.
	/// </summary>
	private static bool SupportsConversion (DrawingShape shape) {
		if (shape.GetStroke () == null || shape.GetStroke ().GetAlignment () == PenAlignment.Inset) {
			return false;
		}

		if (!GeometryHelper3.IsOpaque (shape.GetStroke ().GetColor ())) {
			return false;
		}
		if (shape.GetStroke ().GetDashStyle () == DashStyle.Dot && shape.GetStroke ().GetDashCap () == DashCap.Round) {
			return false;
		}
		return true;
	}
}
