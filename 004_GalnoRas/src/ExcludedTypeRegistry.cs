/*
 * Gathers ten identifier strings, each taken from GetId on an object-identifier constant, into
 * static fields and into the list ExcludedTypeNames. All of it happens in the static constructor,
 * which runs once before any of these fields is first read.
 */
using System.Collections;
using System.Collections.Generic;

internal abstract class ExcludedTypeRegistry
{
    public static readonly string ExcludedTypeName1;

    public static readonly string ExcludedTypeName2;

    public static readonly string ExcludedTypeName3;

    public static readonly string ExcludedTypeName4;

    public static readonly string ExcludedTypeName5;

    public static readonly string ExcludedTypeName6;

    public static readonly string ExcludedTypeName7;

    public static readonly string ExcludedTypeName8;

    public static readonly string ExcludedTypeName9;

    public static readonly string ExcludedTypeName10;

    public static readonly IList ExcludedTypeNames;

    static ExcludedTypeRegistry()
    {
        ExcludedTypeName1 = ObjectIdentifiers5.Md5.GetId();
        ExcludedTypeName2 = AlgorithmOids.OiwSecurityAlg26.GetId();
        ExcludedTypeName3 = NistOidRegistry.NistAlgorithmArc24Oid.GetId();
        ExcludedTypeName4 = NistOidRegistry.NistAlgorithmArc21Oid.GetId();
        ExcludedTypeName5 = NistOidRegistry.NistAlgorithmArc22Oid.GetId();
        ExcludedTypeName6 = NistOidRegistry.NistAlgorithmArc23Oid.GetId();
        ExcludedTypeName7 = ObjectIdentifiers4.BaseTwoTwo.GetId();
        ExcludedTypeName8 = ObjectIdentifiers4.BaseTwoOne.GetId();
        ExcludedTypeName9 = ObjectIdentifiers4.BaseTwoThree.GetId();
        ExcludedTypeName10 = ObjectIdentifiers6.Oid12643229.GetId();
        // The list order differs from the field order: ExcludedTypeName10 comes first, then 1
        // through 9. Code that reads the list by index sees this order.
        string[] array = new string[10] { ExcludedTypeName10, ExcludedTypeName1, ExcludedTypeName2, ExcludedTypeName3, ExcludedTypeName4, ExcludedTypeName5, ExcludedTypeName6, ExcludedTypeName7, ExcludedTypeName8, ExcludedTypeName9 };
        // Every field is assigned above before the array is built, so the array holds their final
        // values. These are then copied one by one into the IList returned by
        // EnvironmentHelpers.NewList.
        IList list = EnvironmentHelpers.NewList();
        string[] array2 = array;
        foreach (string value in array2)
        {
            list.Add(value);
        }
        ExcludedTypeNames = list;
    }
}
