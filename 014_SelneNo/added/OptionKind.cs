/// <summary>
/// Option values a setting may take.
/// </summary>
internal enum OptionKind
{
    Default,
    None,
    NormalMode,
    Option1,
    Option10,
    Option11,
    Option12,
    Option13,
    Option2,
    Option3,
    Option4,
    Option5,
    Option6,
    Option7,
    Option8,
    Option9
}
