/// <summary>
/// Steps a level, kept within 0 to 100, from how an input compares with a target, one Update call
/// per step. Initialize must run first. It sets the level from Scale and sets the target to a
/// nonzero Offset, else a positive Tolerance, else 40. It enables the controller only for a nonzero
/// Offset. The first Update moves 10 down if the input is above the target, else up. Later updates
/// take the secant step (target − input) / (previousInput − input) × (previousLevel − level),
/// limited to ±30, or 0 if the input is unchanged. Example: Scale 50, target 40, input 0 gives 60;
/// input 20 then gives 70.
/// </summary>
internal sealed class LevelController
{
    private bool isFirstUpdate = false;
    private double previousLevel;
    private double previousInput;
    private double target;
    private bool enabled;
    private double velocity;
    private double level;
    private double input;

    public LevelController() { }

    public bool IsEnabled() => enabled;
    private void SetEnabled(bool value) => enabled = value;

    public double Velocity() => velocity;
    private void SetVelocity(double value) => velocity = value;

    public double Level() => level;
    public void SetLevel(double value) => level = value;

    public double Input() => input;
    public void SetInput(double value) => input = value;

    public double Update()
    {
        double step;
        if (isFirstUpdate)
        {
            step = Input() > target ? -Velocity() : Velocity();
            isFirstUpdate = false;
        }
        else if (Input() != previousInput)
        {
            step = (float)((target - Input()) /
                (previousInput - Input()) * (previousLevel - Level()));
        }
        else
        {
            step = 0d;
        }
        SetVelocity(MathUtils.Clamp(step, -30d, 30d));
        previousLevel = Level();
        previousInput = Input();
        SetLevel(MathUtils.Clamp(Level() + Velocity(), 0d, 100d));
        return Level();
    }

    public bool Initialize(EncoderOptions2 options)
    {
        ulong offset = (ulong) options.Offset;
        bool hasOffset = offset != 0;
        float tolerance = options.Tolerance;
        isFirstUpdate = true;
        SetVelocity(10f);
        previousLevel = options.Scale;
        SetLevel(options.Scale);
        target = hasOffset ? offset : ((double) tolerance > 0 ? tolerance : 40d);
        previousInput = 0f;
        SetInput(0f);
        SetEnabled(hasOffset);
        return hasOffset;
    }
}
