/*
 * Exposes tint, opacity and angle, with Reset overloads taking nothing, a Color or a double.
 */
using System.Drawing;

internal interface IFillStyle
{
    void Reset();
    
    Color Tint();
    
    void Reset(Color value);
    
    double Opacity();
    
    void Reset(double value);
    
    double Angle();
    
    void Tint(double value);
}
