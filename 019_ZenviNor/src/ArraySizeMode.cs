/// <summary>
/// Selects whether an array length must match exactly or may be greater than the required size.
/// </summary>
enum ArraySizeMode
{
    ExactSize,

    ExactOrGreaterSize
}
