/*
 * Writes the background fill and column layout of the CadMText in mText, and adds one handle entry
 * when references are collected. WriteEntity writes its fields in a fixed order and stops early at
 * two points, so a reader must follow the same branches.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BackgroundFillEntryWriter : HeightDimensionEditor
{
    public override void CollectReferences(ItemCollection12 a)
    {
        base.CollectReferences(a);
        List<HandleEntry> entries = clix;
        // Appended after the base entries, with code 5, index 0 and handle 0.
        HandleEntry entry = new HandleEntry();
        entry.SetCode(5);
        entry.SetIndex(0);
        entry.SetHandle(0L);
        entries.Add(entry);
    }

    protected override void WriteBackgroundData()
    {
        WriteInteger((int)mText.BackgroundFillSetting);
        // Scale, color and transparency follow only when at least one of the three fill flags is
        // set. A null scale or transparency is written as 0.
        if ((mText.BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor || (mText.BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor || (mText.BackgroundFillSetting & CadFillSetting.UseTextFrame) == CadFillSetting.UseTextFrame)
        {
            double? fillBoxScale = mText.FillBoxScale;
            WriteDouble(fillBoxScale.GetValueOrDefault());
            WriteColor(mText.FillColor);
            WriteInteger(mText.BackgroundTransparency.GetValueOrDefault());
        }
    }

    protected override void WriteExtendedData()
    {
        WriteEntity(mText, this);
    }

    internal static void WriteEntity(CadMText a, EntityHandlerBase b)
    {
        // When IsNotAnnotative is false, only this flag is written.
        b.WriteFlag(a.IsNotAnnotative);
        if (!a.IsNotAnnotative)
        {
            return;
        }
        b.WriteSmallInt(a.Version);
        b.WriteFlag(a.DefaultFlag);
        b.WriteInteger((int)a.AttachmentPoint);
        b.WritePoint3D(a.DirectionVector);
        b.WritePoint3D(a.InsertionPoint);
        b.WriteDouble(a.ReferenceRectangleWidth);
        b.WriteDouble(a.ReferenceRectangleHeight);
        b.WriteDouble(a.HorizontalWidth.GetValueOrDefault());
        b.WriteDouble(a.Extents);
        b.WriteSmallInt(a.ColumnType);
        // Column type 0 ends the record right after the type itself.
        if (a.ColumnType == 0)
        {
            return;
        }
        b.WriteInteger(a.ColumnCount);
        b.WriteDouble(a.ColumnWidth);
        b.WriteDouble(a.ColumnGutter);
        b.WriteFlag(Convert.ToBoolean(a.ColumnAutoHeight));
        b.WriteFlag(Convert.ToBoolean(a.ColumnFlow));
        // Heights from fppn() are written only for column type 2 with auto height 0.
        if (a.ColumnAutoHeight != 0 || a.ColumnType != 2)
        {
            return;
        }
        foreach (double height in a.fppn())
        {
            b.WriteDouble(height);
        }
    }
}
