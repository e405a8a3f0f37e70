/*
 * Writes permission start and end markers for editable ranges, using an id text built from each
 * range. WriteGroups returns early when the group collection has fewer than one entry; otherwise
 * it writes one entry per group inside a "w:permStart"-named block. WriteStart and WriteEnd both
 * build the id with GetPermissionId, so a start and its end carry the same id text.
 */
using ZenbeMex;

using System.Runtime.CompilerServices;

namespace ZenbeMex;

internal static class EditPermissionWriter
{
    internal static void WriteGroups(SCi context)
    {
        bCq groups = context.S();
        ZCQ writer = context.q();
        if (groups.n() < 1)
        {
            return;
        }
        writer.g();
        writer.s("w:permStart");
        for (int index = 0; index < groups.n(); index++)
        {
            writer.T();
            writer.L(groups[index]);
            writer.K();
        }
        writer.I();
        writer.g();
    }

    internal static void WriteStart(SCi context, ZenbeMex.EditableRangeStart rangeStart)
    {
        ZCQ writer = context.q();
        writer.T();
        writer.y("w:permStart");
        writer.L(GetPermissionId(context, rangeStart));
        if (rangeStart.j())
        {
            writer.f("w:edGrp", rangeStart.O());
            // The value passed for "w:ed" is u() plus one, so 0 becomes 1.
            writer.f("w:ed", rangeStart.u() + 1);
        }
        writer.K();
    }

    internal static void WriteEnd(SCi context, ZenbeMex.EditableRangeEnd rangeEnd)
    {
        ZenbeMex.EditableRangeStart editableRangeStart = rangeEnd.EditableRangeStart;
        ZCQ writer = context.q();
        // An end with no linked start writes nothing at all.
        if (editableRangeStart != null)
        {
            writer.T();
            writer.y("w:permEnd");
            writer.L(GetPermissionId(context, editableRangeStart));
            writer.K();
        }
    }

    private static string GetPermissionId(SCi context, ZenbeMex.EditableRangeStart rangeStart)
    {
        // Id is cast to short, then encoded high byte first; for example 0x0102 encodes byte 0x01,
        // then byte 0x02.
        string idText = EncodeShort((short)rangeStart.Id);
        // When MN.t holds for V(), the prefix is the byte-encoded result of context.S().v plus
        // one, followed by "_edGrp_"; otherwise it comes from RCQ.p of X().
        string prefix = MN.t(rangeStart.V())
            ? EncodeByte((byte)(context.S().v(rangeStart.V()) + 1)) + "_edGrp_"
            : RCQ.p(rangeStart.X());
        return prefix + "_" + idText + YFP.O(-746153833);
    }

    private static string EncodeShort(short value)
    {
        return new string(MN.d3((byte)(value >> 8))) + new string(MN.d3((byte)value));
    }

    private static string EncodeByte(byte value)
    {
        return new string(MN.d3(value));
    }
}
