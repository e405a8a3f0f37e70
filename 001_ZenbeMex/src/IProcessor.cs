/// <summary>
/// Three Process overloads: one taking an encoder, one mapping a color, and a parameterless one
/// that returns uge.
/// </summary>
internal interface IProcessor
{
	void Process(ImageEncoder encoder, BlockKind3 kind, IPathHolder path);

	ColorValue Process(ColorValue color, IPathHolder path);

	uge Process();
}
