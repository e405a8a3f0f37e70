/*
 * Orders object records. Listed control and structural types get fixed negative priorities and
 * sort by them. Two ordinary records sort by start position. An ordinary record meeting a listed
 * one is compared using its raw object type number.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;
using System.Collections.Generic;

internal sealed class EntityOrderComparer : IComparer<CadObjectRecord3>
{
    public int Compare(CadObjectRecord3 a, CadObjectRecord3 b)
    {
        // Null records throw instead of sorting to either end.
        if (a == null)
            throw new Exception(ResourceStrings2.GetString(-923302131));
        if (b == null)
            throw new Exception(ResourceStrings2.GetString(-923297546));
        // The same instance compares equal without any priority lookup.
        if (a == b)
            return 0;
        int num1 = GetPriority(a);
        int num2 = GetPriority(b);
        int num3 = 0;
        // Both records are ordinary. Start positions are reinterpreted bit for bit as unsigned
        // 64-bit values, so a negative position sorts after every non-negative one.
        if (num1 == num2 && num1 == 0)
        {
            ulong num4 = BitConverter.ToUInt64(BitConverter.GetBytes(a.GetStartPosition()), 0);
            ulong num5 = BitConverter.ToUInt64(BitConverter.GetBytes(b.GetStartPosition()), 0);
            num3 = num4 != num5 ? (num4 >= num5 ? 1 : -1) : 0;
        }
        else
        {
            // At least one record is listed. An ordinary record's zero is replaced by its object
            // type number before comparing. For example, LAYER_CONTROL (-21) against BLOCK_CONTROL
            // (-22) returns 1.
            if (num1 == 0)
                num1 = (int)a.GetObjectType();
            if (num2 == 0)
                num2 = (int)b.GetObjectType();
            num3 = num1 != num2 ? (num1 >= num2 ? 1 : -1) : 0;
        }
        return num3;
    }

    /// <summary>
    /// The fixed order, smallest first, is BLOCK_CONTROL, LAYER_CONTROL, STYLE_CONTROL,
    /// LTYPE_CONTROL, VIEW_CONTROL, UCS_CONTROL, VPORT_CONTROL, APPID_BLOCK, APPID, BLOCK, ENDBLK,
    /// BLOCK_HEADER, DICTIONARY. Every other type gets 0.
    /// </summary>
    private int GetPriority(CadObjectRecord3 record)
    {
        int num;
        switch (record.GetObjectType())
        {
            case AcDbObjectType.BLOCK_CONTROL:
                num = -22;
                break;
            case AcDbObjectType.LAYER_CONTROL:
                num = -21;
                break;
            case AcDbObjectType.STYLE_CONTROL:
                num = -20;
                break;
            case AcDbObjectType.LTYPE_CONTROL:
                num = -19;
                break;
            case AcDbObjectType.VIEW_CONTROL:
                num = -18;
                break;
            case AcDbObjectType.UCS_CONTROL:
                num = -17;
                break;
            case AcDbObjectType.VPORT_CONTROL:
                num = -16;
                break;
            case AcDbObjectType.APPID_BLOCK:
                num = -15;
                break;
            case AcDbObjectType.APPID:
                num = -14;
                break;
            case AcDbObjectType.BLOCK_HEADER:
                num = -11;
                break;
            case AcDbObjectType.DICTIONARY:
                num = -10;
                break;
            case AcDbObjectType.BLOCK:
                num = -13;
                break;
            case AcDbObjectType.ENDBLK:
                num = -12;
                break;
            default:
                num = 0;
                break;
        }
        return num;
    }
}
