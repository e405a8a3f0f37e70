/*
 * Resolves integer handles to drawing objects and tracks which handle is currently selected in
 * each of five slots: pen, brush, font, bitmap and region. A fixed table of stock objects, keyed
 * by negative handles, is built at construction. Callers add their own objects under other
 * handles. SelectObject works out which slot a handle belongs to, either from a handful of special
 * handles or from the runtime type of the object it resolves to. SaveState and RestoreState keep
 * the pen, brush, font and bitmap selections on a LIFO stack, so every restore needs an earlier
 * save.
 */
using System.Collections.Generic;

internal sealed class HandleTable
{
    /// <summary>
    ///                 Стандартные графические объекты Windows.
    /// </summary>
    private readonly Dictionary<int, ShallowCopyable> stockObjects;

    /// <summary>
    ///                 Объекты, добавленные в таблицу.
    /// </summary>
    private readonly Dictionary<int, ShallowCopyable> userObjects;

    /// <summary>
    ///                 Такое методы, как выбор шрифта, пера, кисти, растровой операции
    /// , могут быть осуществлены многократно, при этом "стопка" фильтров обеспечивает
    /// возможность отмены изменений и возвращения к состоянию контекста устройства,
    /// существовавшему до первого вызова. Стопка организована как LIFO (последний
    /// вошел – первый вышел), так что каждый вызов выбора описываемого методом  должен
    /// быть четко сбалансирован соответствующим вызовом методов выбора.
    /// </summary>
    private readonly Stack<int> stateStack = new Stack<int>();

    /// <summary>
    ///                 Текущее перо.
    /// </summary>
    private int currentPen;

    /// <summary>
    ///                 Текущая кисть.
    /// </summary>
    private int currentBrush;

    /// <summary>
    ///                 Текущий шрифт.
    /// </summary>
    private int currentFont;

    /// <summary>
    ///                 Текущий растровый объект.
    /// </summary>
    private int currentBitmap;

    /// <summary>
    ///                 Текущий объект Region.
    /// </summary>
    private int currentRegion;

    public HandleTable()
    {
        // Each table builds its own stock objects, so the changes SelectObject makes to two of
        // them stay inside this table.
        stockObjects = CreateStockObjects();
        userObjects = new Dictionary<int, ShallowCopyable>();
        // Starts with the black pen, the white brush, the font under -2147483635 and the fresh
        // DrawingState6 selected. currentRegion stays 0.
        ResetSelection();
    }

    public AbstractIndexedEntity GetFill()
    {
        // A null lookup stays null through the cast. A non-null object of another type throws
        // InvalidCastException, and the same holds for GetText and GetPen.
        return (AbstractIndexedEntity)GetObject(currentPen);
    }

    public ShallowCopyable GetStroke()
    {
        return GetObject(currentBrush);
    }

    public ImageDescriptor GetText()
    {
        return (ImageDescriptor)GetObject(currentFont);
    }

    public DrawingState6 GetPen()
    {
        return (DrawingState6)GetObject(currentBitmap);
    }

    public ShallowCopyable GetObject(int handle)
    {
        // Stock handles are checked first, so an object added under a stock handle is never
        // returned. Unknown handles give null.
        if (stockObjects.ContainsKey(handle))
        {
            return stockObjects[handle];
        }

        if (userObjects.ContainsKey(handle))
        {
            return userObjects[handle];
        }

        return null;
    }

    /// <summary>
    ///                 Выбирает объект в контекст текущего устройства. Новый объект заменяет
    /// предыдущий объект того же типа.
    /// </summary>
    public void SelectObject(int handle)
    {
        switch (handle)
        {
            // These two handles map to null in the stock table, so the type dispatch below could
            // not place them. They are assigned to their slots directly.
            case -2147483643:
                currentBrush = handle;
                return;
            case -2147483640:
                currentPen = handle;
                return;
            // Before this stock pen clone is selected, its color is set from GetSize of the
            // previously selected pen object.
            case -2147483629:
            {
                var previous = GetObject(currentPen);
                if (previous != null)
                {
                    ((PointMarker)stockObjects[-2147483629]).SetColor(((AbstractIndexedEntity)previous).GetSize());
                }

                currentPen = handle;
                return;
            }

            // This stock brush clone takes the depth of the previous brush when that is a
            // RenderContext3, and white otherwise. For example, after the gray stock brush, its
            // depth becomes -8355712.
            case -2147483630:
            {
                var previous = GetObject(currentBrush);
                if (previous != null)
                {
                    int color = ColorUtilities.GetWhiteArgb();
                    if (previous is RenderContext3)
                    {
                        color = ((RenderContext3)previous).GetDepth();
                    }

                    ((RenderContext3)stockObjects[-2147483630]).SetDepth(color);
                }

                currentBrush = handle;
                return;
            }
        }

        // A null or unrecognised object leaves every selection unchanged.
        var selected = GetObject(handle);
        if (selected is AbstractIndexedEntity)
        {
            currentPen = handle;
        }
        else if (selected is RenderContext3 || selected is OwnerLinkPair)
        {
            currentBrush = handle;
        }
        else if (selected is ImageDescriptor)
        {
            currentFont = handle;
        }
        else if (selected is DrawingState6)
        {
            currentBitmap = handle;
        }
        else
        {
            if (selected is ShapeRecord3)
            {
                currentRegion = handle;
            }
        }
    }

    public void AddObject(int handle, ShallowCopyable value)
    {
        userObjects[handle] = value;
    }

    public void RemoveObject(int handle)
    {
        // int & uint is evaluated as long. Any negative handle sign-extends, so the test holds.
        // For example, -2147483648 gives 0x80000000. Stock objects are therefore never removed.
        if ((handle & 0x80000000) == 0x80000000)
        {
            return;
        }

        userObjects.Remove(handle);
    }

    public void SaveState()
    {
        // Pushes in this order so that RestoreState can pop the slots in reverse. currentRegion is
        // not saved.
        stateStack.Push(currentPen);
        stateStack.Push(currentBrush);
        stateStack.Push(currentFont);
        stateStack.Push(currentBitmap);
    }

    public void RestoreState()
    {
        // Stack.Pop throws InvalidOperationException on an empty stack, so a restore without a
        // matching save fails.
        currentBitmap = stateStack.Pop();
        currentFont = stateStack.Pop();
        currentBrush = stateStack.Pop();
        currentPen = stateStack.Pop();
    }

    /// <summary>
    /// Reads the last saved selection into all four slots and leaves it on the stack.
    /// </summary>
    public void PeekState()
    {
        // Like RestoreState, this needs at least one saved state on the stack.
        RestoreState();
        SaveState();
    }

    private static Dictionary<int, ShallowCopyable> CreateStockObjects()
    {
        var objects = new Dictionary<int, ShallowCopyable>();
        var whiteBrush = new RenderContext3();
        whiteBrush.SetState(ColorValue3.Solid);
        whiteBrush.SetDepth(-1);
        objects.Add(-2147483648, whiteBrush);

        var lightGrayBrush = new RenderContext3();
        lightGrayBrush.SetState(ColorValue3.Solid);
        lightGrayBrush.SetDepth(-4144960);
        objects.Add(-2147483647, lightGrayBrush);

        var grayBrush = new RenderContext3();
        grayBrush.SetState(ColorValue3.Solid);
        grayBrush.SetDepth(-8355712);
        objects.Add(-2147483646, grayBrush);

        var darkGrayBrush = new RenderContext3();
        darkGrayBrush.SetState(ColorValue3.Solid);
        darkGrayBrush.SetDepth(-12566464);
        objects.Add(-2147483645, darkGrayBrush);

        var blackBrush = new RenderContext3();
        blackBrush.SetState(ColorValue3.Solid);
        blackBrush.SetDepth(-16777216);
        objects.Add(-2147483644, blackBrush);

        // Null entries reserve these handles. SelectObject handles them through its switch.
        objects.Add(-2147483643, null);
        var whitePen = new PointMarker();
        whitePen.SetIndex(ElementNode2.Solid);
        whitePen.SetLocation(new ZenviNor.Point(1, 0));
        whitePen.SetColor(ColorUtilities.GetWhiteArgb());
        objects.Add(-2147483642, whitePen);

        var blackPen = new PointMarker();
        blackPen.SetIndex(ElementNode2.Solid);
        blackPen.SetLocation(new ZenviNor.Point(1, 0));
        blackPen.SetColor(ColorUtilities.GetBlackArgb());
        objects.Add(-2147483641, blackPen);

        objects.Add(-2147483640, null);
        var oemFixedFont = new ImageDescriptor();
        oemFixedFont.SetColormap(FontCharset2.Oem);
        oemFixedFont.SetSource(new NibblePair(FontFamilyId.Fixed, FontFlags.None));
        objects.Add(-2147483638, oemFixedFont);

        var ansiFixedFont = new ImageDescriptor();
        ansiFixedFont.SetColormap(FontCharset2.Ansi);
        ansiFixedFont.SetSource(new NibblePair(FontFamilyId.Fixed, FontFlags.None));
        objects.Add(-2147483637, ansiFixedFont);

        var ansiVariableFont = new ImageDescriptor();
        ansiVariableFont.SetColormap(FontCharset2.Ansi);
        ansiVariableFont.SetSource(new NibblePair(FontFamilyId.Variable, FontFlags.None));
        objects.Add(-2147483636, ansiVariableFont);

        // All four handles share the single variable-font instance, so a change made through one
        // is seen through the others.
        objects.Add(-2147483635, objects[-2147483636]);
        objects.Add(-2147483634, objects[-2147483636]);
        objects.Add(-2147483633, new DrawingState6());
        objects.Add(-2147483632, objects[-2147483636]);
        objects.Add(-2147483631, objects[-2147483636]);
        // Clones keep the SelectObject updates to these two handles from reaching the original
        // white brush and white pen.
        objects.Add(-2147483630, objects[-2147483648].Clone());
        objects.Add(-2147483629, objects[-2147483642].Clone());
        return objects;
    }

    private void ResetSelection()
    {
        currentPen = -2147483641;
        currentBrush = -2147483648;
        currentFont = -2147483635;
        currentBitmap = -2147483633;
    }
}
