/// <summary>
/// A solid brush holding one colour, which may not be null in the constructor or setter. It counts
/// as empty when the colour's alpha is zero, and Accept replaces the colour in place with the
/// transform's result.
/// </summary>
internal sealed class TargetHolder : Brush2
{
    private ArgbColor3 _color;

    public TargetHolder(ArgbColor3 color)
        : base(BrushKind.Solid)
    {
        this.SetTarget(color);
    }

    public ArgbColor3 GetTarget()
    {
        return this._color;
    }

    public void SetTarget(ArgbColor3 value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException("value");
        }
        this._color = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty()
    {
        return this._color.Alpha() == 0;
    }

    public override void Accept(IBinaryTransform transform)
    {
        this._color = transform.Transform(this._color);
    }
}
