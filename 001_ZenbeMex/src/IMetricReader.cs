/// <summary>
/// Reads a named metric over a start and length, plus a default metric, an average and a label.
/// </summary>
internal interface IMetricReader
{
    double ReadMetric(string name, int start, int length);

    double ReadDefaultMetric();

    double ReadAverage();

    string ReadLabel();
}
