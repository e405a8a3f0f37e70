/// <summary>
/// Builds its output by casting the base TextureFill2 result to ElementNode5, which throws
/// InvalidCastException for any other type. It then passes bfec four colors: the accent, the
/// context stroke brush, white and the active brush.
/// </summary>
sealed class FormatOptionsConfigurator : TextureFill2
{
    public static readonly ArgbColor3 AccentColor = ArgbColor3.cffo;
    public static readonly ArgbColor3 BaseColor = ArgbColor3.White;

    public override Brush2 BuildOutput(DrawingContext2 context)
    {
        ElementNode5 node = (ElementNode5)base.BuildOutput(context);
        node.bfec(new ArgbColor3[] { AccentColor, context.GetStrokeBrush(), BaseColor, context.GetActiveBrush() });
        return node;
    }
}
