/*
 * Measures how a Matrix42 scales the square from (-1,1) to (1,-1). It transforms the corners and
 * takes the distance between them along the top edge for width and the left edge for height. For
 * example, a 100× scale in X gives a width of 200.
 */
using System;

[Serializable]
internal sealed class ViewportMath {
	
	public static float MeasureWidth(Matrix42 value) {
		Vector33 origin = new Vector33(-1F, 1F, 0);
		Vector33 point = Vector33.Transform(value, origin);
		
		Vector33 endVector = new Vector33(1F, 1F, 0);
		Vector33 transformedEndVector = Vector33.Transform(value, endVector);
		
		// The cast truncates the distance to a whole number before it is stored as a float.
		float width = (int)(point - transformedEndVector).Length();
		
		return (width);
	}
	
	public static float MeasureHeight(Matrix42 value) {
		Vector33 origin = new Vector33(-1F, 1F, 0);
		Vector33 point = Vector33.Transform(value, origin);
		
		Vector33 endVector = new Vector33(-1F, -1F, 0);
		Vector33 transformedEndVector = Vector33.Transform(value, endVector);
		
		float height = (int)(point - transformedEndVector).Length();
		
		return (height);
    }
	
	public static float MeasureAspectRatio(Matrix42 value) {
		Matrix42 matrix = value;
		float tws = MeasureWidth(matrix);
		Matrix42 matrix2 = value;
		// If the height truncates to 0, the float division yields infinity or NaN and does not
		// throw.
		float heightScale = tws / (float)MeasureHeight(matrix2);
		
		return (heightScale);
	}
}
