/*
 * Holds two static counters shared process-wide. Each setter overwrites its value, and derived
 * classes can read or change the fields directly.
 */
using ZenviNor.FileFormats.Dgn.ValueObjects.Styles.Backgrounds;

internal class DefaultIndexSettings {
    protected internal static int PrimaryCounter;
    protected internal static int SecondaryCounter;
    public static void SetPrimaryCounter(int value) {
        PrimaryCounter = value;
    }
    public static void SetSecondaryCounter(int value) {
        SecondaryCounter = value;
    }
}
