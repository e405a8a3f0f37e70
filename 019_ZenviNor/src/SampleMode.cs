/// <summary>
/// Seven sample modes, Mode0 to Mode6, numbered 0 through 6.
/// </summary>
enum SampleMode
{
    Mode0,
    Mode1,
    Mode2,
    Mode3,
    Mode4,
    Mode5,
    Mode6
}
