/// <summary>
/// An opacity stop of a gradient: its opacity, its location and the location of the midpoint toward the next stop.
/// </summary>
internal interface TransparencyPoint
{
    double Opacity { get; set; }

    int Location { get; set; }

    int MedianPointLocation { get; set; }
}
