/*
 * Holds five strings fetched from ResourceStrings2 by numeric id. The lookups run in the type
 * initializer, so each one runs once, before the first use of the class.
 */
using System. Text;
using System. Collections. Generic;
using System. IO;

internal sealed class StringTable3 {
    public static readonly string ResourceKeyOne = ResourceStrings2. GetString( - 923326498);
    public static readonly string ResourceKeyTwo = ResourceStrings2. GetString( - 923327130);
    public static readonly string ResourceKeyThree = ResourceStrings2. GetString( - 923327130);
    public static readonly string ResourceKeyFour = ResourceStrings2. GetString( - 923558314);
    public static readonly string ResourceKeyFive = ResourceStrings2. GetString( - 923526744);
}
