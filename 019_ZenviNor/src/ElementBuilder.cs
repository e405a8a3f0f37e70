using System;
using System.Collections.Generic;

/// <summary>
/// Builds drawing elements and keeps them in a queue.
/// </summary>
internal sealed class ElementBuilder
{
    private readonly EventQueue queue;
    private EntityFactory6 factory;
    private readonly PathCollider collider;
    private readonly TextWrapper wrapper;
    private readonly CloneableSequence cursor;
    private EntityResolver resolver;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementBuilder"/> class.
    /// </summary>
    /// <param name="font">The font.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="collider">The collider.</param>
    /// <param name="wrapper">The text wrapper.</param>
    /// <param name="origin">The origin point.</param>
    /// <param name="color">The color.</param>
    public ElementBuilder(TextFont2 font, ArgbColor3 palette, PathCollider collider, TextWrapper wrapper, FloatPoint origin,
        Color4 color)
    {

        // The queue and the collider registration take this builder before the factory and
        // resolver exist, so they must not use those during construction.
        queue = new EventQueue(this);
        this.collider = collider;
        this.collider.__n437becc9c32671e65ec4f93b(this);
        this.wrapper = wrapper;
        // The cursor is made once from the origin and color; every element placed later is
        // positioned from it.
        this.cursor = new CloneableSequence(origin, color, this);

        this.factory = new EntityFactory6(font, palette, this);
        this.resolver = new EntityResolver(this);
    }

    /// <summary>
    /// Sets the document.
    /// </summary>
    /// <param name="document">The document.</param>
    public void SetDocument(EntityFactory6 document)
    {
        // Setting null is allowed here; Document then throws until a factory is set again.
        this.factory = document;
    }

    /// <summary>
    /// Gets the document.
    /// </summary>
    /// <returns>Current document</returns>
    /// <exception cref="System.ArgumentNullException">Is thrown when document is not set</exception>
    public EntityFactory6 Document()
    {
        // Document is the only accessor that checks for a missing factory; AssignSource and
        // AssignTarget use the field directly and do not check it.
        if (this.factory == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923708673), ResourceStrings2.GetString(-923708724));
        }

        return this.factory;
    }

    /// <summary>
    /// Gets the collider.
    /// </summary>
    /// <returns>the collider</returns>
    public PathCollider Registry()
    {
        return this.collider;
    }

    /// <summary>
    /// Gets the text wrapper.
    /// </summary>
    /// <returns>the text wrapper</returns>
    public TextWrapper Options()
    {
        return this.wrapper;
    }

    /// <summary>
    /// Gets the resolver.
    /// </summary>
    /// <returns>the resolver</returns>
    public EntityResolver Handler()
    {
        return resolver;
    }

    /// <summary>
    /// Gets the queue.
    /// </summary>
    /// <returns>the queue</returns>
    public EventQueue Pool()
    {
        return this.queue;
    }

    /// <summary>
    /// Collects the queued elements.
    /// </summary>
    /// <returns>The collected values</returns>
    public ToleranceValue[] CollectPoints()
    {
        var parameterMaps = new System.Collections.Generic.List<ToleranceValue>();
        FloatPoint temp;
        ToleranceValue parameterMap;

        // The loop drains every ready item from the queue, stopping at the first null.
        while (true)
        {
            CloneableSequence item = queue.NextReady();

            if (item == null)
                break;

            // Every result is built from the cursor padding, not the item, so all entries from one
            // call share the same X and Y.
            temp = cursor.GetPadding();
            float a = temp.GetX();

            temp = cursor.GetPadding();
            parameterMap = new ToleranceValue(a, temp.GetY());

            parameterMap.AddChildren(item.GetItems());
            parameterMaps.Add(parameterMap);
        }

        return parameterMaps.ToArray();
    }

    /// <summary>
    /// Creates a line.
    /// </summary>
    /// <param name="hint">The color.</param>
    /// <returns>The created line</returns>
    public AnnotationNode CreateLine(Color4 hint)
    {
        // Each element is created at the cursor, moved to the cursor position plus the border, and
        // only then queued.
        AnnotationNode result = Document().CreateLeader(hint, this.cursor);
        PositionElement(result, this.cursor);

        this.queue.Enqueue(result);
        return result;
    }

    /// <summary>
    /// Creates a row.
    /// </summary>
    /// <param name="columnCount">The column count.</param>
    /// <param name="rowName">The row color.</param>
    /// <returns>The created row</returns>
    public IndexedShape CreateRow(int columnCount, Color4 rowName)
    {
        IndexedShape result = Document().CreateIndexedEntity(columnCount, rowName, this.cursor);
        PositionElement(result, this.cursor);

        this.queue.Enqueue(result);
        return result;
    }

    /// <summary>
    /// Creates a grid.
    /// </summary>
    /// <param name="rowValues">The row values.</param>
    /// <param name="defaultRowName">The row color.</param>
    /// <param name="defaultColumnName">The column color.</param>
    /// <returns>The created grid</returns>
    public IndexedShape CreateGrid(string[][] rowValues, Color4 defaultRowName, Color4 defaultColumnName)
    {
        // An empty grid is rejected before anything is created or queued.
        if (rowValues.Length == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708763));
        }

        // The column count comes from the first row only; later rows may hold more or fewer cells,
        // and one cell is made for each value in the row.
        int columnCount = rowValues[0].Length;
        if (columnCount == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708742));
        }

        var result = Document().CreateIndexedEntity(columnCount, defaultRowName, this.cursor);
        PositionElement(result, this.cursor);

        for(int i = 0; i < rowValues.Length; i++)
        {
            ColumnLayoutNode row = result.CreateHandle();
            for(int j = 0; j < rowValues[i].Length; j++)
            {
                // Each cell is created with size 0 and the default column color, then given its
                // text.
                row.__n930eedb62033427f053f9f1a().CreateGeometry(0f, defaultColumnName).__n37c812bfd2c45fc51565fd00(rowValues[i][j]);
            }
        }

        // The grid is queued only after all rows are filled, so a failure in the middle leaves
        // nothing queued.
        this.queue.Enqueue(result);
        return result;
    }

    /// <summary>
    /// Clones the cursor.
    /// </summary>
    /// <returns>The clone</returns>
    public CloneableSequence CloneCursor()
    {
        // A clone is returned so callers can change it without moving the builder's own cursor.
        return (CloneableSequence)this.cursor.Clone();
    }

    /// <summary>
    /// Moves the element to the cursor position.
    /// </summary>
    /// <param name="entity">
    /// The entity.
    /// </param>
    /// <param name="sequence">The cursor.</param>
    protected void PositionElement(PlacedElement entity, CloneableSequence sequence)
    {
        // The position uses the field cursor, not the sequence argument; X adds the border green
        // part and Y adds the border red part.
        var point = new Offset2D(cursor.GetPosition().GetX() + cursor.GetBorder().GetGreen(),
            cursor.GetPosition().GetY() + cursor.GetBorder().GetRed());
        entity.SetPosition(point);
    }

    /// <summary>
    /// Queues an empty element.
    /// </summary>
    public void Refresh()
    {
        // An empty element still takes a place in the queue.
        this.queue.Enqueue(Document().CreateEmpty());
    }

    /// <summary>
    /// Sets the palette of the document.
    /// </summary>
    /// <param name="value">The palette.</param>
    public void AssignSource(ArgbColor3 value)
    {
        this.factory.SetPalette(value);
    }

    /// <summary>
    /// Sets the font of the document.
    /// </summary>
    /// <param name="value">The font.</param>
    public void AssignTarget(TextFont2 value)
    {
        this.factory.SetCatalog(value);
    }

}

/// <summary>
/// Tag that holds a sequence number
/// </summary>
internal sealed class SequenceNumberTag : NumericFormatBase 
{ 
    private int number;

    ///Gets a value indicating whether this instance is valid.
    public override bool IsValid()
    {
        // This tag always reports itself as not valid.
        return false;
    }

    ///Gets the name
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797466);
    }

    /// <summary>
    /// Gets the number.
    /// </summary>
    /// <returns></returns>
    public int Number()
    {
        return this.number;
    }

    /// <summary>
    /// Sets the number.
    /// </summary>
    /// <param name="value">The number.</param>
    public void SetNumber(int value)
    {
        this.number = value;
    }

    /// Parses the specified input.

    public override int IndexOf(string input)
    {
        // Two leading characters and one trailing character are removed, so "ab12c" gives 12;
        // int.Parse throws on input shorter than three characters or on digits that are not a
        // number.
        var valueString = input.Substring(2, input.Length - 1 - 2);
        this.number = int.Parse(valueString);

        // The return value is always 0, whatever the input.
        return 0;
    }

    /// Applies the marker of this number to the state.

    public override void Accept(IDocumentState state)
    {
        state.SetOptions(MarkerCatalog.GetMarker(this.number, state.GetVersion())
            .__n30bdcd553622506e7c501e29(state.GetContext().__nf176bc19de07c2fb00ba3c82()));
    }

    ///To the string.
    public override string ToString()
    {
        string text = string.Concat(NumericFormatBase.TextSeparator, common.messages.ExceptionsLocalization.GetMessage("CadScanDataCtxUnknownColor"));
        // The number is put into the localized text by replacing "{0}", not by string.Format.
        return text.Replace("{0}", this.number.ToString());
    }
}
