/// <summary>
/// Reads a 32-bit count from the target's reader and passes it to target.Skip; one shared Instance
/// is exposed.
/// </summary>
internal sealed class IntegerSkipper : ObjectHandlerFactory {
    public IntegerSkipper() {
    }

    public static readonly IntegerSkipper Instance = new IntegerSkipper();

    public override void Execute(GraphicsTarget target) {
        target.GetReader();
        int count = target.GetReader().ReadInt32();
        target.Skip(count);
    }
}
