using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes a layout object into a binary drawing file. Subclasses add version-specific fields
/// through the virtual hooks, so the field order must not change.
/// </summary>
internal class CadLayoutObject : CadObjectRecord3
{
    protected CadLayout Layout;
    protected bool IsActive;

    private List<HandleEntry> entries;
    protected List<HandleEntry> GetEntries()
    {
        return entries;
    }
    protected void SetEntries(List<HandleEntry> value)
    {
        entries = value;
    }

    public CadLayoutObject(BitWriter5 file, CadLayout layout, DimensionData xrecordWorker)
        :
        base(AcDbObjectType.LAYOUT, xrecordWorker)
    {
        SetBuffer(file);
        SetEntries(new List<HandleEntry>());
        Layout = layout;
        // Starts as true. CollectReferences clears it when a hard owner exists, so it must run
        // before Close writes it.
        IsActive = true;
    }

    /// <summary>
    /// Writes the data fields in the fixed order that readers expect. Each hook writes its fields
    /// at exactly its position in the sequence.
    /// </summary>
    public override void Close()
    {
        WriteXData(Layout.XdataContainer);
        GetObjectReader().WriteByteValue(0);                // Class version
        WriteInteger(Layout.Reactors.Count);   // ==Reactors.Count==  Число строк, содержащихся в фрагменте указателей
        GetObjectReader().WriteBoolean(IsActive);                   // 1 (если пустой, то 0)
        GetObjectReader().WriteFlags(Layout.StorageFlag);
        WriteString(Layout.PageSetupName);    // <<EntityName|skipToExpand=false2|title=Параметры страницы>>.
        WriteString(Layout.PrinterOrConfigurationFileName);
        WriteSmallInt((short)Layout.PlotLayoutFlag);   // Битовые флаги: 1 Включает компоновку соответствия печатных полей, 2 Зарезервировано компоновкой соответствия печатных полей, 4, 31 Зарезервировано
        WriteDouble(Layout.LeftSideSize);              // Размер левой стороны
        WriteDouble(Layout.BottomSize);               // Размер нижней стороны
        WriteDouble(Layout.RightSideSize);    // Размер правой стороны
        WriteDouble(Layout.TopSize);               // Размер верхней стороны
        WriteDouble(Layout.PlotPaperSize.Width);                  // Ширина печатной страницы
        WriteDouble(Layout.PlotPaperSize.Height);                 // Высота печатной страницы
        WriteString(Layout.PaperSize);    // Размер (например, ANSI_B(11.00 x 17.00 дюймов))
        WritePoint2D(Layout.PlotOrigin);                   // Точка начала координат
        WriteSmallInt((short)Layout.PlotPaperUnits);    // Единицы печати: 0 Дюймы, 1 Миллиметры, 2 Пиксели
        WriteSmallInt((short)Layout.PlotRotation);     // Вращение печати: 0 нормальный/0 градусов 1 90 градусов по CCW 2 Перевернутый/180 градусов 3 270 градусов по CCW
        WriteSmallInt((short)Layout.PlotType);         // Тип печати: 0 Экран 1 Границы 2 Пределы 3 Просмотр 4 Прямоугольное представление
        WritePoint2D(Layout.PlotWindowArea1);   // Нижний левый угол окна печати. Если PlotType не 4, код 49 не появляется в dwg.
        WritePoint2D(Layout.PlotWindowArea2);   // Верхний правый угол окна печати. Если PlotType не 4, код 149 не появляется в dwg.

        WriteExtraPlotData();

        WriteDouble(Layout.CustomPrintScaleNumerator); //Код типа 142. Переменная распознаётся AcDbPlotSettingsCustomScaleNumerator.
        WriteDouble(Layout.CustomPrintScaleDenominator); //Код типа 143. Переменная распознаётся AcDbPlotSettingsCustomScaleDenominator.
        WriteString(Layout.CurrentStyleSheet);       // Код типа 2. Current style sheet
        WriteSmallInt((short)Layout.StandardScaleType); // Код типа 170. Standard scale
        WriteDouble(Layout.StandardScaleTypeFactor);    // Код типа 147. Scale factor for nonstandard scales(can be 0).
        WritePoint2D(Layout.PaperImageOrigin);  // Код типа 148. Код типов 148, 149. Paper imageable area origin.
        WritePaperData();

        WriteString(Layout.LayoutName);               // Имя компоновки для этого графического объекта
        WriteSmallInt(Layout.TabOrder);               // Код типа 71. Tab order
        WriteSmallInt((short)Layout.ControlFlag);       // Код типа 70. Установки, управляющие различными аспектами конвертирования компоновки в графический объект
        WritePoint3D(Layout.UcsOrigin);         // Код типа 10,20,30. UCS origin value.
        WritePoint2DCoords(Layout.MinLimits);        // Код типа 10,20. Extents of the drawing.
        WritePoint2DCoords(Layout.MaxLimits);
        WritePoint3D(Layout.InsertionBasePoint);  // Код типа 10,20,30. Non-orthographic UCS origin when the layout rotated in a view.
        WritePoint3D(Layout.UcsXAxis);          // Код типа 10,20,30. UCS X axis value
        WritePoint3D(Layout.UcsYAxis);          // Код типа 10,20,30. UCS Y axis value
        WriteDouble(Layout.Elevation);             // Код типа 146. UCS elevation value
        WriteSmallInt((short)Layout.UcsOrthographicType);       // Only set for paperspace layouts when UCSFOLLOW == 1 and the UCS(stored as effective UCS) is orthographic named UCS.
        //Код типа 76.
        //DXF: 1 Top
        //2 Bottom
        //3 Front
        //4 Back
        //5 Left
        //6 Right
        WritePoint3D(Layout.MinExtents);        // Код типа 10,20,30. Current extents(paperspace layouts only)
        WritePoint3D(Layout.MaxExtents);
        WriteViewData();
        // Writes the handle entries gathered by CollectReferences. Entries added after that point
        // are not written.
        OnInitialize(); // Подкласс AcDbLayout
    }

    public override void CollectReferences(ItemCollection12 o)
    {
        // When the soft owner parses as hexadecimal it becomes an offset record. Otherwise an
        // empty handle of code 4 keeps the slot, so the number of entries stays fixed.
        if (long.TryParse(Layout.SoftOwner, System.Globalization.NumberStyles.HexNumber,
            null, out var owner)) // Soft pointer to xrecord container
            GetEntries().Add(CreateOffsetRecord(owner, true, false));
        else
            GetEntries().Add(CreateHexHandleRecord(4, string.Empty));

        foreach (var reactor in Layout.Reactors)
            GetEntries().Add(CreateHexHandleRecord(4, reactor));

        // A hard owner adds one more handle and clears the active flag.
        if (!string.IsNullOrEmpty(Layout.HardOwner)) // Hard pointer to dictionary
        {
            IsActive = false;
            GetEntries().Add(CreateHexHandleRecord(3, Layout.HardOwner));
        }

        // The hook order decides where the subclass handles fall among the others.
        WriteOwnerData();
        WriteHandles();

        GetEntries().Add(CreateHexHandleRecord(4, Layout.BlockTableRecordHandle)); // Hard pointer to paper/model space block table record(search for BLOCK_RECORD)
        GetEntries().Add(CreateHexHandleRecord(4, Layout.LastActiveViewportHandle)); // Soft pointer to last viewport(viewport entity, or 0 if none active; always 0 if TILEMODE=1)

        // Hard pointer to UCS table record(or 0 if UCSFOLLOW = 1 and it is a paperspace layout, or* MODELSPACE *if UCSFOLLOW = 1 and* TILEMODE *= 1)
        GetEntries().Add(CreateHexHandleRecord(5, Layout.UcsTableRecordHandleWhenOrthographicUcs));

        // Hard pointer to UCS table record(or 0 if not a named UCS, or* MODELSPACE *if UCSFOLLOW = 1 and* TILEMODE *= 1)
        GetEntries().Add(CreateHexHandleRecord(5, Layout.UcsTableRecordHandleWhenUcsNamed));

        WriteTail();
    }

    /// <summary>
    /// Clears the names of all xdata entries in the layout before writing.
    /// </summary>
    public override void ProcessXData(ItemCollection12 collection)
    {
        if (Layout.XdataContainer != null && Layout.XdataContainer.Xdatas.Count > 0)
        {
            foreach (CadXdata xdata in Layout.XdataContainer.Xdatas)
                xdata.Name = null;
        }
    }

    protected virtual void WriteExtraPlotData(){}
    protected virtual void WritePaperData(){}
    protected virtual void WriteViewData(){}

    protected override void OnInitialize()
    {
        foreach (var entry in GetEntries())
            WriteHandleEntry(entry);
    }
    protected virtual void WriteOwnerData(){}
    protected virtual void WriteHandles(){}
    protected virtual void WriteTail(){}
}
