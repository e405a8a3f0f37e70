/// <summary>
/// Small helpers for record wrappers: building a name with the RECORDS suffix, and pulling Value
/// out of one or many IValueRecord instances while turning null input into null output.
/// </summary>
internal static class ValueHelpers4
{
    public static string ToRecordsName(string a)
    {
        return a + "RECORDS";
    }

    public static T[] ExtractValues<T>(IValueRecord<T>[] a)
    {
        // Both null and an empty array give null, not an empty array.
        if (a == null || a.Length == 0)
        {
            return null;
        }
        T[] array = new T[a.Length];
        for (int i = 0; i < a.Length; i++)
        {
            array[i] = a[i].Value;
        }
        return array;
    }

    public static T GetValueOrDefault<T>(IValueRecord<T> a) where T : class
    {
        if (a != null)
        {
            return a.Value;
        }
        return null;
    }

    public static T? ToNullable<T>(IValueRecord<T> a) where T : struct
{
        if (a != null)
        {
            return a.Value;
        }
        return null;
    }
}
