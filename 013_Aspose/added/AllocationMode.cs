/// <summary>
/// How a buffer is sized when it is allocated.
/// </summary>
internal enum AllocationMode
{
    Standard,
    Exact,
}
