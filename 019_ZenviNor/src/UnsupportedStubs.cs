/*
 * Groups members that are not supported. Every one throws NotImplementedException with a message
 * that ErrorReporter builds from a resource string, so calling any of them always fails.
 */
using System;

internal sealed class UnsupportedStubs
{
    public static int GetUnsupportedCount()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923559529)));
    }

    public static ymp GetUnsupportedMapping()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923559576)));
    }

    public static int GetUnsupportedValue()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923559593)));
    }

    public string GetUnsupportedText()
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923559638)));
    }

    /// <summary>
    /// Shares its message key with the getter, so both report the same text.
    /// </summary>
    public void SetUnsupportedText(string value)
    {
        throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923559638)));
    }
}
