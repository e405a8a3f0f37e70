/*
 * Record that holds two integers with value semantics: Equals and GetHashCode both depend on the
 * ordered pair, ToString formats the two values through a resource format string, and GetKind
 * reports a constant kind for every instance.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadObjects.Solid;
using ZenviNor.FileFormats.Cad.CadObjects.Spline;
using ZenviNor.FileFormats.Cad.CadObjects.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Tables;
using ZenviNor.FileFormats.Cad.CadObjects.Tables.Classes;
using ZenviNor.FileFormats.Cad.CadObjects.Clasees;
using ZenviNor.FileFormats.Cad.CadObjects.HatchEdgePaths;
using ZenviNor.FileFormats.Cad.CadObjects.HatchPatternDefinitionLines;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.Common.Utils;
using ZenviNor;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor.FileFormats.Cad.CadSupportedObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionaries;
using ZenviNor.FileFormats.Cad.CadObjects.Image;

internal sealed class ValuePair2 : RecordBase2
{
    /// <summary>
    /// First value.
    /// </summary>
    private int firstValue;

    /// <summary>
    /// Second value.
    /// </summary>
    private int secondValue;

    /// <summary>
    /// Gets the second value.
    /// </summary>
    public int GetSecondValue()
    {
        return secondValue;
    }

    /// <summary>
    /// Sets the second value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    /// <summary>
    /// Gets the first value.
    /// </summary>
    public int GetFirstValue()
    {
        return firstValue;
    }

    /// <summary>
    /// Sets the first value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public override string ToString()
    {
        // The format text is fetched by numeric resource id; string.Format passes firstValue as
        // argument 0 and secondValue as argument 1, and the text decides how they appear.
        string text = ResourceStrings2.GetString(-923733488);
        object num = firstValue;
        return string.Format(text, num, secondValue);
    }

    /// <summary>
    /// Only the two values are compared; Equals has already ruled out null before calling this.
    /// </summary>
    private bool EqualsCore(ValuePair2 other)
    {
        if (firstValue == other.firstValue)
        {
            return secondValue == other.secondValue;
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        // Null gives false and the same instance gives true; any other object must be a ValuePair2
        // holding the same two values, and since the class is sealed no subclass can match.
        return obj switch
        {
            null => false,
            _ when object.ReferenceEquals(this, obj) => true,
            _ => obj is ValuePair2 && EqualsCore((ValuePair2)obj),
        };
    }

    public override int GetHashCode()
    {
        int num = firstValue;
        unchecked
        {
            // Multiplying by 397 before the XOR makes order matter: (1,2) hashes to 397 XOR 2 =
            // 399, while (2,1) hashes to 794 XOR 1 = 795; unchecked lets a large firstValue wrap
            // instead of throwing in a checked build.
            return num * 397 ^ secondValue;
        }
    }

    internal override int GetKind()
    {
        // Constant for every instance of this type.
        return 8;
    }
}
