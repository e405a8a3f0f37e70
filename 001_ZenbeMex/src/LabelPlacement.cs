using ZenbeMex.Fonts;

/// <summary>
/// Implicit values: AtLabelsAndAxis = 0, AtLabels = 1, AtAxis = 2.
/// </summary>
internal enum LabelPlacement
{

    /// <summary>
    /// Both labels and the axis itself are moved away from the plot area.
    /// </summary>
    AtLabelsAndAxis,

    /// <summary>
    /// The labels are moved away from the plot area, and the axis remains unmoved.
    /// </summary>
    AtLabels,

    /// <summary>
    /// The axis itself is moved while the labels remain unmoved.
    /// </summary>
    AtAxis
}
