/// <summary>
/// Shape command whose geometry is a set of point paths: Rebuild flushes the path builder and keeps
/// either its filled or its outline paths, depending on the constructor flag, and the shape is
/// empty when no paths were kept.
/// </summary>
internal sealed class PathShape : ShapeCommand {
	private System.Drawing.PointF[][] paths;
	private readonly bool filled;
	public PathShape(bool isFilled) {
				this.filled = isFilled;
	}
	protected override void Rebuild() {
				GetPathBuilder().Flush();
		SetPaths(this.filled ? GetPathBuilder().GetFilledPaths() : GetPathBuilder().GetOutlinePaths());
	}
	public override Brush4 ToGeometry() {
        return ShapeFactory2.FromPaths(GetPaths(), true);
    }
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmpty() {
				return GetPaths().Length == 0;
	}
	public System.Drawing.PointF[][] GetPaths() {
				return paths;
	}
	private void SetPaths(System.Drawing.PointF[][] value) {
				paths = value;
	}
}
