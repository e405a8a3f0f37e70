/*
 * Finds the distinct shapes behind a list of text portions and records a state for each auto shape
 * that has text, returning a map from each paragraph state to the live paragraph it came from. On
 * first visit a shape is renamed to a generated name and its paragraphs and portions are read. The
 * stored states persist across calls on one instance, so a shape renamed earlier is recognised by
 * name and its saved paragraph states are re-linked instead of re-read.
 */
using Aspose.Slides;
using GalnoRas.Annotation.Projects.Slides.Models;
using System;
using System.Collections.Generic;

/// <summary>
/// Collects the states of the shapes that hold the given portions.
/// </summary>
internal sealed class ShapeStateCollector
{
    /// <summary>
    /// Grows across MapShapeStates calls; only Parse adds to it and GetSavedShapeState searches it.
    /// </summary>
    private readonly List<DefaultShapeState> _shapeStates = new List<DefaultShapeState>();

    public ShapeStateCollector()
    {
    }

    private List<DefaultShapeState> ShapeStates()
    {
        return _shapeStates;
    }

    /// <summary>
    /// The out value is the List&lt;DefaultShapeState&gt; for shapes handled in this call, typed as
    /// object; shapes that are not AutoShape or whose text is null or empty are skipped.
    /// </summary>
    public Dictionary<DefaultParagraphState, IParagraph> MapShapeStates(List<ExtendedPortion> portions, out object shapes)
    {
        var paragraphsToProcess = GetShapes(portions);
        var shapeToProcess = new List<DefaultShapeState>();
        var paragraphStates = new Dictionary<DefaultParagraphState, IParagraph>();

        foreach (IShape shape in paragraphsToProcess)
        {
            var autoShape = shape as AutoShape;
            if (autoShape == null)
                continue;
            var text = autoShape.TextFrame.Text;
            if (String.IsNullOrEmpty(text))
                continue;
            shapeToProcess.Add(Parse(autoShape, paragraphStates));
        }

        shapes = shapeToProcess;
        return paragraphStates;
    }

    private DefaultShapeState Parse(AutoShape source, Dictionary<DefaultParagraphState, IParagraph> paragraphStates)
    {
        DefaultShapeState shapeState = GetSavedShapeState(source);
        if (!(shapeState == null))
        {
            // Pairs saved states with current paragraphs by position, stopping at the shorter
            // count, e.g. 3 saved states and 2 paragraphs link only indices 0 and 1.
            for (int i = 0; i < shapeState.ParagraphStates.Length && i < source.TextFrame.Paragraphs.Count; i++)
                paragraphStates[shapeState.ParagraphStates[i]] = source.TextFrame.Paragraphs[i];
            return shapeState;
        }

        shapeState = new DefaultShapeState();
        shapeState.ShapeOldName = source.Name;
        // The new name is how GetSavedShapeState finds this state on a later call; the old name is
        // kept in ShapeOldName.
        shapeState.GeneratedName = "sht_" + Guid.NewGuid().ToString().Replace('-', '_');
        source.Name = shapeState.GeneratedName;

        ShapeStates().Add(shapeState);

        List<DefaultParagraphState> paragraphStateList = new List<DefaultParagraphState>();

        foreach (IParagraph innerParagraph in source.TextFrame.Paragraphs)
        {
            var items = new DefaultParagraphState();

            AnnotationStateMapper.ReadParagraphState(innerParagraph, items);

            List<DefaultPortionState> portionStateList = new List<DefaultPortionState>();
            foreach (IPortion innerPortion in innerParagraph.Portions)
            {
                var portions = new DefaultPortionState();
                AnnotationStateMapper.ReadPortionState(innerPortion, portions);
                portionStateList.Add(portions);
            }

            items.PortionState = portionStateList.ToArray();
            paragraphStateList.Add(items);
            // Paragraph states are dictionary keys, so their Equals and GetHashCode decide whether
            // entries collide.
            paragraphStates[items] = innerParagraph;
        }

        shapeState.ParagraphStates = paragraphStateList.ToArray();
        return shapeState;
    }

    private DefaultShapeState GetSavedShapeState(AutoShape source)
    {
        foreach (DefaultShapeState item_loopVariable in ShapeStates())
        {
            var item = item_loopVariable;
            if (item.GeneratedName == source.Name)
            {
                DefaultShapeState tempVar = item;
                return tempVar;
            }
        }

        return null;
    }

    private List<IShape> GetShapes(List<ExtendedPortion> portions)
    {
        List<ExtendedParagraph> innerParagraphs = new List<ExtendedParagraph>();
        foreach (ExtendedPortion item in portions)
        {
            // Keeps each paragraph once in first-seen order; shapes are deduplicated the same way
            // below.
            if (innerParagraphs.Contains(item.ExtendedParagraph))
                continue;
            innerParagraphs.Add(item.ExtendedParagraph);
        }

        var shapes = new List<IShape>();
        foreach (ExtendedParagraph innerParagraph in innerParagraphs)
        {
            if (!shapes.Contains(innerParagraph.Shape))
            {
                shapes.Add(innerParagraph.Shape);
            }
        }

        return shapes;
    }
}
