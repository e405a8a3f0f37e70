/// <summary>
/// Keeps objects of several types. ToleranceValue, ShapeGroup, PathGeometry3 and VisitableNode2
/// objects are added and removed through matching Add and Remove pairs. PointSequence3,
/// BezierSegment, TextShape and BitmapTexture each have a single setter. The interface also has a
/// Clear method.
/// </summary>
internal interface IHandlerRegistry {

	void Add5(ToleranceValue modelSpaceObject);

	void Remove5(ToleranceValue modelSpaceObject);

	void Add2(ShapeGroup paperSpaceObject);

	void Remove2(ShapeGroup paperSpaceObject);

	void Add3(PathGeometry3 dimensionObject);

	void Remove3(PathGeometry3 dimensionObject);

	void SetTarget(PointSequence3 hatchObject);

	void SetSource(BezierSegment lwPolylineObject);

	void Add4(VisitableNode2 multiLeaderObject);

	void Remove4(VisitableNode2 multiLeaderObject);

	void SetTextShape(TextShape polylineObject);

	void SetParent(BitmapTexture hatchObject);

	void Clear();
}
