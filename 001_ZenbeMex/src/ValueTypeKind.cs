/// <summary>
/// Names nine value kinds numbered 0 to 8; Boolean, at zero, is the default.
/// </summary>
internal enum ValueTypeKind
{
    Boolean = 0,
    DateOnly = 1,
    DateTime = 2,
    DateTimeOffset = 3,
    TimeOnly = 4,
    TimeSpan = 5,
    Base64String = 6,
    Guid = 7,
    Version = 8,
}
