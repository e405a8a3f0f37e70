/// <summary>
/// Moves an output value step by step so that the measured input reaches a target.
/// </summary>
internal sealed class AdaptiveStepController
{
    /// <summary>
    /// Set by Initialize and cleared by the first Update. That first call has no earlier input and
    /// output pair, so it moves by the fixed gain of 10 toward the setpoint instead of using the
    /// secant estimate.
    /// </summary>
    private bool isFirstStep;
    private double previousOutput;
    private double previousInput;
    private double setpoint;
    private bool hasSetpoint;
    private double gain;
    private double output;
    private double input;

    public bool GetHasSetpoint()
    {
        return hasSetpoint;
    }

    private void SetHasSetpoint(bool value)
    {
        hasSetpoint = value;
    }

    public double GetGain()
    {
        return gain;
    }

    private void SetGain(double value)
    {
        gain = value;
    }

    public double GetOutput()
    {
        return output;
    }

    public void SetOutput(double value)
    {
        output = value;
    }

    public double GetInput()
    {
        return input;
    }

    public void SetInput(double value)
    {
        input = value;
    }

    public double Update()
    {
        double step;
        if (isFirstStep)
        {
            // Input above the setpoint steps the output down; otherwise the output steps up.
            step = GetInput() > setpoint ? -GetGain() : GetGain();
            isFirstStep = false;
        }
        else if (GetInput() != previousInput)
        {
            // Secant estimate of the output change that brings the input to the setpoint, taken
            // from the last output and input changes and rounded through float. Example: setpoint
            // 40, previous input 20 at output 50, now input 30 at output 60, gives 10 / -10 * -10
            // = 10.
            step = (float)((setpoint - GetInput()) / (previousInput - GetInput()) * (previousOutput - GetOutput()));
        }
        else
        {
            // An unchanged input would divide by zero, so the output stays where it is.
            step = 0d;
        }

        // The step is held within ±30 and stored as gain. The previous values are saved before the
        // output moves, so the next secant uses this call's pair, and the new output is kept
        // within 0 to 100.
        SetGain(MathUtil3.Clamp(step, -30d, 30d));
        previousOutput = GetOutput();
        previousInput = GetInput();
        SetOutput(MathUtil3.Clamp(GetOutput() + GetGain(), 0d, 100d));
        return GetOutput();
    }

    public bool Initialize(CompressionOptions options)
    {
        ulong offset = (ulong)options.Offset;
        bool hasTarget = offset != 0ul;
        float tolerance = options.Tolerance;
        isFirstStep = true;
        SetGain(10d);
        previousOutput = options.Sharpness;
        SetOutput(options.Sharpness);
        // A nonzero Offset is the setpoint; otherwise a positive Tolerance is, and otherwise 40.
        // The return value and GetHasSetpoint report only whether Offset supplied it.
        setpoint = hasTarget ? offset : tolerance > 0d ? tolerance : 40d;
        previousInput = 0d;
        SetInput(0d);
        SetHasSetpoint(hasTarget);
        return hasTarget;
    }
}
