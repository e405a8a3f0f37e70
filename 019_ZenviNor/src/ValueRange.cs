internal sealed class ValueRange : RangeBase, CollectionItem
{

    private double start;


    private double length;


    private double current;


    private double step;


    private double offset;

    public ValueRange(double left, double width)
    {
        this.start = left;
        this.length = width;
        this.current = left;
        this.step = width;
    }

    /// <summary>
    /// Gets or sets the left margin of the scene.
    /// </summary>
    public double GetStart()
    {
        return start;
    }

    /// <summary>
    /// Gets or sets the width of the scene.
    /// </summary>
    public double GetLength()
    {
        return length;
    }

    /// <summary>
    /// Gets or sets the current left position.
    /// </summary>
    public double GetCurrent()
    {
        return current;
    }

    public void SetCurrent(double value)
    {
        current = value;
    }

    /// <summary>
    /// Gets or sets the current right margin.
    /// </summary>
    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double value)
    {
        offset = value;
    }

    /// <summary>
    /// Gets or sets drawing direction.
    /// </summary>
    public double GetStep()
    {
        return step;
    }

    public void SetStep(double value)
    {
        step = value;
    }

    /// <summary>
    /// Returns true when position is belonge to main scene.
    /// </summary>
    /// <param name="width"></param>
    public bool IsWithinRange(double width)
    {
        if (width >= start - CadSettings.GetInstance().GetMaxValue())
        {
            if (width <= start + length + CadSettings.GetInstance().GetMaxValue())
            {
                return true;
            }
        }

        if (width <= start + CadSettings.GetInstance().GetMaxValue())
        {
            return width >= start + length - CadSettings.GetInstance().GetMaxValue();
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Responsed to delta left position
    /// </summary>
    /// <param name="width"></param>
    public double ClampWithOffset(double width)
    {
        double lw = width + offset;
        if (step > 0)
        {
            if (lw > current + step)
            {
                lw = current + step - CadSettings.GetInstance().GetTolerance();
            }
            else if (lw < current)
            {
                lw = current + CadSettings.GetInstance().GetTolerance();
            }
        }
        else
        {
            if (lw < current + step)
            {
                lw = current + step + CadSettings.GetInstance().GetTolerance();
            }

            if (lw > current)
            {
                lw = current - CadSettings.GetInstance().GetTolerance();
            }
        }

        return lw;
    }
}
