/// <summary>
/// StateBase subtype holding two 16-bit values as getter/setter pairs; the constructor passes its
/// state to the base.
/// </summary>
internal sealed class ShortCoordinates : StateBase
{
	internal ShortCoordinates(StateBase state) : base(state)
	{
	}

	short x;
	short y;

	internal short X() => this.x;
	internal void X(short value) => this.x = value;
	internal short Y() => this.y;
	internal void Y(short value) => this.y = value;
}
