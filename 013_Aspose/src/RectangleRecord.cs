/// <summary>
/// Record holding four short dimension values.
/// </summary>
sealed class RectangleRecord : StateBase
{
	/// <summary>
	/// All four fields start at zero and are assigned only by their matching one-argument overloads
	/// below, with no range check on any value.
	/// </summary>
	short	width;
	short	height;
	short	depth;
	short	stride;

	internal RectangleRecord(StateBase  parent) : base(parent) {
	}

	/// <summary>
	/// Each dimension has an overloaded method pair: the parameterless overload returns the field
	/// and the short overload overwrites it.
	/// </summary>
	internal short Width() {
		return width;
	}

	internal void Width(short value) {
		width = value;
	}

	internal short Height() {
		return height;
	}

	internal void Height(short value) {
		height = value;
	}

	internal short Depth() {
		return depth;
	}

	internal void Depth(short value) {
		depth = value;
	}

	internal short Stride() {
		return stride;
	}

	internal void Stride(short value) {
		stride = value;
	}
}
