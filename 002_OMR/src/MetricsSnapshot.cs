/// <summary>
/// Holds the minimum, maximum and average of X and of Y, plus an angle; the numbered accessors
/// follow that order.
/// </summary>
internal sealed class MetricsSnapshot
{
    double _xMin;
    double _xMax;
    double _xAvg;

    double _yMin;
    double _yMax;
    double _yAvg;

    double _angle;
    public MetricsSnapshot()
    {
    }


    public double GetFirstMetric()
    {
        return _xMin;
    }

    public void SetFirstMetric(double value)
    {
        _xMin = value;
    }

    public double GetSecondMetric()
    {
        return _xMax;
    }

    public void SetSecondMetric(double value)
    {
        _xMax = value;
    }

    public double GetThirdMetric()
    {
        return _xAvg;
    }

    public void SetThirdMetric(double value)
    {
        _xAvg = value;
    }

    public double GetFourthMetric()
    {
        return _yMin;
    }

    public void SetFourthMetric(double value)
    {
        _yMin = value;
    }

    public double GetFifthMetric()
    {
        return _yMax;
    }

    public void SetFifthMetric(double value)
    {
        _yMax = value;
    }

    public double GetSixthMetric()
    {
        return _yAvg;
    }

    public void SetSixthMetric(double value)
    {
        _yAvg = value;
    }


    public double GetSeventhMetric()
    {
        return _angle;
    }

    public void SetSeventhMetric(double value)
    {
        _angle = value;
    }

    /// <summary>
    /// One labelled value per line in field order, using the current culture's number format.
    /// </summary>
    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();

        sb.AppendLine($"XMin: {GetFirstMetric().ToString()}");
        sb.AppendLine($"XMax: {GetSecondMetric().ToString()}");
        sb.AppendLine($"XAvg: {GetThirdMetric().ToString()}");

        sb.AppendLine($"YMin: {GetFourthMetric().ToString()}");
        sb.AppendLine($"YMax: {GetFifthMetric().ToString()}");
        sb.AppendLine($"YAvg: {GetSixthMetric().ToString()}");

        sb.AppendLine($"Angle: {GetSeventhMetric().ToString()}");

        return sb.ToString();
    }
}
