using System.Collections.Generic;

internal sealed class PathCollider {
	/// <summary>
	/// The element builder.
	/// </summary>
	ElementBuilder path;
	
	/// <summary>
	/// Gets the element builder.
	/// </summary>
	/// <returns>The element builder.</returns>
	protected ElementBuilder GetPath() {
		return path;
	}

	/// <summary>
	/// Sets the element builder.
	/// </summary>
	/// <param name="value">The element builder.</param>
	public void SetPath(ElementBuilder value) {
		path = value;
	}

	/// <summary>
	/// Fixed shapes are never moved; any other node is cast to PlacedElement and throws if it is
	/// not one.
	/// </summary>
	public bool ResolveCollision(CloneableSequence a, PathNode b) {
		if (b is FixedShape) {
			return false;
		}

		PlacedElement c = (PlacedElement)b;
		float xxx = a.GetTotalWidth();

		// check the changed location of the vertex
		if (!(xxx < a.GetPadding().GetY())) {
			return false;
		}

		// Remaining space; when it exceeds the element's Y the element is shifted by the summed
		// width, otherwise a split at that length is tried.
		float d1 = a.GetPadding().GetY() - a.GetTotalWidth();
		if (d1 > c.GetPadding().GetY()) {
			float ccyy = a.SumWidth();
			c.OffsetY(ccyy);

			a.__nacdd304cc0797874be2f1408(c);
			return true;
		}

		return TrySplit(c, d1);
	}

	/// <summary>
	/// Succeeds only when the handler returns more than one part; a single part leaves the path
	/// unchanged.
	/// </summary>
	protected bool TrySplit(PlacedElement element, float length) {
		PlacedElement[] xxd = CreateHandler(element).Subdivide(length, element);
		if (xxd.Length > 1) {
			ReplacePath(xxd);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Replaces the split element with its parts.
	/// </summary>
	/// <param name="newPoints">The new parts.</param>
	protected void ReplacePath(PlacedElement[] newPoints) {
		var points = new List<PathNode>();

		points.Add(GetPath().Pool().__n4f4d806cbf6613af42df59e4());
		points.Add(newPoints[0]);
		points.Add(newPoints[1]);
		while (!GetPath().Pool().eyvg()) {
			points.Add(GetPath().Pool().__n4f4d806cbf6613af42df59e4());
		}

		foreach (PathNode intermediate0 in points) {
			GetPath().Pool().__n77d9801e742a43e9e4e332a3(intermediate0);
		}
	}

	/// <summary>
	/// The first matching type wins, so subclass checks must stay ahead of broader ones.
	/// </summary>
	public SegmentProvider CreateHandler(PlacedElement value) {
		if (value is AnnotationNode) {
			return new PathSplitter(this);
		}
		if (value is SpacedTextRun) {
			return new ItemSplitter(this);
		}
		if (value is IndexedShape) {
			return new LengthSplitter(this);
		}
		return new SingleElementArrayProvider(this);
	}
}
