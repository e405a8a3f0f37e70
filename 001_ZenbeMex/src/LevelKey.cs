/*
 * Value type that holds three bounded integers and an enabled flag, with value equality over all
 * four. The integers are stored as bytes. The constructor logs any argument outside its range
 * through Logger and then passes each argument through ArgumentValidator.djyg before storing it.
 * The ranges are 0–11, 0–32 and 0–4.
 */
using System;
using System.Diagnostics;

internal struct LevelKey : IEquatable<LevelKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte primary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte secondary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte tertiary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool enabled;

    internal LevelKey(int primary, int secondary, int tertiary, bool enabled)
    {
        // Logging does not stop construction. The value still goes through djyg below.
        if (primary < 0 || primary > 11)
            Logger.Log(StringTable2.Lookup(-2077894333), new object[]
            {
                (object) typeof (LevelKey).Name,
                (object) primary,
                (object) 11
            });
        if (secondary < 0 || secondary > 32)
            Logger.Log(StringTable2.Lookup(-2077894254), new object[]
            {
                (object) typeof (LevelKey).Name,
                (object) secondary,
                (object) 32
            });
        if (tertiary < 0 || tertiary > 4)
            Logger.Log(StringTable2.Lookup(-2077894233), new object[]
            {
                (object) typeof (LevelKey).Name,
                (object) tertiary,
                (object) 4
            });
        primary = ArgumentValidator.djyg(primary, 0, 11);
        secondary = ArgumentValidator.djyg(secondary, 0, 32);
        tertiary = ArgumentValidator.djyg(tertiary, 0, 4);
        this.primary = (byte)primary;
        this.secondary = (byte)secondary;
        this.tertiary = (byte)tertiary;
        this.enabled = enabled;
    }

    /// <summary>
    /// Because LevelKey is a struct, this changes only the variable it is called on. Called through
    /// a readonly field, it acts on a copy and the change is lost.
    /// </summary>
    internal void SetEnabled(bool value) => this.enabled = value;

    public int GetPrimary() => (int)this.primary;

    public int GetSecondary() => (int)this.secondary;

    public int GetTertiary() => (int)this.tertiary;

    public bool IsEnabled() => this.enabled;

    public override string ToString() => string.Format(StringTable2.Lookup(-2077894153), new object[4]
    {
        (object) this.GetPrimary(),
        (object) this.GetSecondary(),
        (object) this.GetTertiary(),
        (object) this.IsEnabled()
    });

    /// <summary>
    /// XOR of the four parts, so equal parts cancel. For example, (1, 1, 0, false) and (0, 0, 0,
    /// false) both hash to 0.
    /// </summary>
    public override int GetHashCode() => this.GetPrimary().GetHashCode() ^ this.GetSecondary().GetHashCode() ^ this.GetTertiary().GetHashCode() ^ this.IsEnabled().GetHashCode();

    /// <summary>
    /// Only a boxed LevelKey can compare equal. Null or any other type gives false.
    /// </summary>
    public override bool Equals(object obj) => obj is LevelKey other && this.Equals(other);

    public bool Equals(LevelKey other) => this.GetPrimary() == other.GetPrimary() && this.GetSecondary() == other.GetSecondary() && this.GetTertiary() == other.GetTertiary() && this.IsEnabled() == other.IsEnabled();
}
