/// <summary>
/// Steers a position between 0 and 100 toward a target reading. Start seeds the state, and then
/// each Update follows a SetReading holding the latest measurement. The first Update after Start
/// moves by a fixed velocity. Later Updates take a secant step from the last two position/reading
/// pairs. Each step is clamped to ±30 before it is added to the position.
/// </summary>
internal sealed class SmoothingFilter
{
    private bool pending;
    private double previousPosition;
    private double previousReading;
    private double target;
    private bool locked;
    private double velocity;
    private double position;
    private double reading;

    public SmoothingFilter()
    {
    }

    public bool IsLocked()
    {
        return this.locked;
    }

    private void SetLocked(bool value)
    {
        this.locked = value;
    }

    public double GetVelocity()
    {
        return this.velocity;
    }

    private void SetVelocity(double value)
    {
        this.velocity = value;
    }

    public double GetPosition()
    {
        return this.position;
    }

    public void SetPosition(double value)
    {
        this.position = value;
    }

    public double GetReading()
    {
        return this.reading;
    }

    public void SetReading(double value)
    {
        this.reading = value;
    }

    public double Update()
    {
        double step;
        if (this.pending)
        {
            // The first step after Start is the seed velocity of 10. It is negative when the
            // reading is above the target.
            step = GetReading() > this.target ? -GetVelocity() : GetVelocity();
            this.pending = false;
        }
        else
        {
            if (GetReading() != this.previousReading)
            {
                // With target 40, a previous reading of 20 at position 50 and a current reading of
                // 30 at position 60, the step is (10 / -10) × (-10) = 10, so the position becomes
                // 70. The cast to float drops precision.
                step = (float)((this.target - GetReading()) / (this.previousReading - GetReading()) * (this.previousPosition - GetPosition()));
            }
            else
            {
                // An unchanged reading would divide by zero, so the position holds still instead.
                step = 0;
            }
        }

        this.SetVelocity(MathUtil.Clamp(step, -30d, 30d));
        this.previousPosition = this.GetPosition();
        this.previousReading = this.GetReading();
        this.SetPosition(MathUtil.Clamp(this.GetPosition() + this.GetVelocity(), 0d, 100d));
        return this.GetPosition();
    }

    public bool Start(CompressorOptions options)
    {
        ulong rows = (ulong)options.Rows;
        bool hasRows = rows != 0;
        float gamma = options.Gamma;

        this.pending = true;
        this.SetVelocity(10);
        this.previousPosition = options.Threshold;
        this.SetPosition(options.Threshold);
        // Rows take priority when nonzero and also lock the filter. Otherwise a positive gamma is
        // the target, and if neither applies the target is 40.
        this.target = hasRows ? rows : gamma > 0 ? gamma : 40d;
        this.previousReading = 0;
        this.SetReading(0);
        this.SetLocked(hasRows);
        return hasRows;
    }
}
