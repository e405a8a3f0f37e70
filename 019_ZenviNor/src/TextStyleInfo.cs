/// <summary>
/// Value-type record of style, brush, size, spacing and label; copied on assignment.
/// </summary>
internal struct TextStyleInfo{public waa Style;public ydt Brush;public double Size;public double Spacing;public string Label;}
