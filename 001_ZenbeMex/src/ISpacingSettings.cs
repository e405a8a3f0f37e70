/// <summary>
/// Spacing before, after, line and line rule values, with Reset overloads and setters for Before,
/// After and Line; LineRule is read-only.
/// </summary>
internal interface ISpacingSettings
{
    void Reset();
    
    double Before();
    
    void Reset(double value);
    
    double After();
    
    void Before(double value);
    
    double Line();
    
    void After(double value);
    
    double LineRule();
    
    void Line(double value);
}
