/*
 * A field-only class that holds the position and objects of a presentation comparison walk:
 * indices for slide, shape, row and series, the matching Aspose.Slides objects at those positions,
 * the comparison options, a scale and a list of comparison nodes.
 */
using System.Collections.Generic;
using Aspose.Slides;
using Aspose.Slides.Charts;
using Aspose.Slides.SmartArt;
using Aspose.Slides.Vba;
using GalnoRas.Comparison.Options;

internal sealed class SlideComparisonState
{
    private ChangeStyler changeStyler;
    private int slideIndex;
    private int shapeIndex;
    private int rowIndex;
    /// <summary>
    /// Source and target cell texts are kept as separate two-dimensional string grids.
    /// </summary>
    private string[,] sourceCells;
    private string[,] targetCells;
    private CompareOptions compareOptions;
    private ICommentAuthor commentAuthor;
    private IChart chart;
    private IAutoShape autoShape;
    private ICell cell;
    private IParagraph paragraph;
    private float scale;
    private IPortion portion;
    private IPresentation presentation;
    private IShape shape;
    private ISlide slide;
    private IVbaProject vbaProject;
    private ITable table;
    private ITextFrame textFrame;
    private ISmartArt smartArt;
    private ISmartArtNode smartArtNode;
    private IChartSeries chartSeries;
    private int seriesIndex;
    private List<ComparisonNode3> nodes;
}
