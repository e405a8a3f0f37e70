/*
 * Wraps a spreadsheet chart series for comparison: the constructor reads the series' value
 * formula, resolves each point to the worksheet cell behind it, and records those cell names, then
 * enables the matching entries in the first change group. Each point becomes a ChartPointItem2
 * that holds the series point, the cell's displayed text and the cell name, and Points and Names
 * are filled together in the same order. Only a value formula that contains a colon is parsed.
 * Otherwise both lists stay empty and the ranges stay null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Aspose.Cells;
using GalnoRas.Comparison.Result;
using SolvoRixell = Aspose.Cells.Cell;
using Series = Aspose.Cells.Charts.Series;

internal sealed class ChartSeriesAdapter : SeriesItem
{
    /// <summary>
    /// The wrapped series. ItemName reads and writes its Name directly, and Value returns this
    /// object itself.
    /// </summary>
    private readonly Series _series;
    private List<NamedBase> _points;
    private List<String> _names;
    private int _index;
    private Rectangle _bounds;
    private IShapeStyle _target;
    private String _valueRange;
    private String _categoryRange;
    private String _labelRange;
    private String _sourceName;

    internal ChartSeriesAdapter(Series series, Cells cells, IList<GroupBase> changes)
    {
        _series = series;
        // Points must exist before ParseSeries adds to it, and ProcessCellNames must run after
        // ParseSeries, which creates and fills Names.
        Points = new List<NamedBase>();
        StyleChanges = new List<StyleChangeInfo>();
        ParseSeries(cells);
        ProcessCellNames(changes);
    }

    internal sealed override List<NamedBase> Points
    {
        get
        {
            return _points;
        }
        set
        {
            _points = value;
        }
    }

    internal override List<String> Names
    {
        get
        {
            return _names;
        }
        set
        {
            _names = value;
        }
    }

    internal override int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    internal override Rectangle Bounds
    {
        get
        {
            return _bounds;
        }
        set
        {
            _bounds = value;
        }
    }

    internal override IShapeStyle Target
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;
        }
    }

    internal override String ValueRange
    {
        get
        {
            return _valueRange;
        }
        set
        {
            _valueRange = value;
        }
    }

    internal override String CategoryRange
    {
        get
        {
            return _categoryRange;
        }
        set
        {
            _categoryRange = value;
        }
    }

    internal override String LabelRange
    {
        get
        {
            return _labelRange;
        }
        set
        {
            _labelRange = value;
        }
    }

    internal override String ItemName
    {
        get
        {
            return _series.Name;
        }
        set
        {
            _series.Name = value;
        }
    }

    internal override String SourceName
    {
        get
        {
            return _sourceName;
        }
        set
        {
            _sourceName = value;
        }
    }

    internal override String Label
    {
        get
        {
            return "Series";
        }
    }

    internal override Object Value()
    {
        return _series;
    }

    internal override List<ChangeStateBase> GetComparisonChangeInfo()
    {
        // A new list is built on each call. Each point is cast to ChangeStateBase, so every entry
        // in Points must be of that type.
        List<ChangeStateBase> changes = new List<ChangeStateBase>();
        foreach (NamedBase val in Points)
        {
            changes.Add((ChangeStateBase)val);
        }
        return changes;
    }

    private void ParseSeries(Cells cells)
    {
        Names = new List<String>();

        // A value formula without a colon names no cell range, so no points, names or ranges are
        // produced.
        if (_series.Values.Contains(":")) //cell range for values.
        {
            // The greedy pattern removes everything from the '=' through the last '!', then '$'
            // signs are dropped, so "=Sheet1!$B$2:$B$5" becomes "B2:B5".
            ValueRange = Regex.Replace(_series.Values, "=(.*)!", String.Empty).Replace("$", String.Empty);
            //get the first cell of the range.
            SolvoRixell firstRangeCell = cells[ValueRange.Substring(0, ValueRange.IndexOf(':'))];
            // The columns of the start and end cells are compared. Different columns
            // ("B2:E2") mean the range runs along a row, and matching ones ("B2:B5") mean
            // it runs down a column.
            if (firstRangeCell.Column != cells[ValueRange.Substring(ValueRange.IndexOf(':') + 1)].Column)
            {
                // The loop count comes from the series points, not from the size of the range. For
                // "B2:E2", point i maps to the cell in row 2 at column B plus i.
                for (int i = 0; i < _series.Points.Count; i++)
                {
                    String name = cells[firstRangeCell.Row, firstRangeCell.Column + i].Name;
                    Names.Add(name);
                    Points.Add(
                        new ChartPointItem2(_series.Points[i], cells[firstRangeCell.Row, firstRangeCell.Column + i].DisplayStringValue, name));
                }
            }
            else
            {
                // Here the row advances instead. For "B2:B5", point 2 maps to cell B4.
                for (int i = 0; i < _series.Points.Count; i++)
                {
                    String name = cells[firstRangeCell.Row + i, firstRangeCell.Column].Name;
                    Names.Add(name);
                    Points.Add(new ChartPointItem2(_series.Points[i],
                        cells[firstRangeCell.Row + i, firstRangeCell.Column].DisplayStringValue, name));
                }
            }

            // CategoryRange is set only here, so it stays null when the values are not a range or
            // XValues is null.
            if (_series.XValues != null)
            {
                CategoryRange = Regex.Replace(_series.XValues, "=(.*)!", String.Empty).Replace("$",
                    String.Empty);
            }
        }
    }

    private void ProcessCellNames(IList<GroupBase> changes)
    {
        // Only the first group is examined, so changes must hold at least one group. The foreach
        // casts each child to SettingsBase2.
        foreach (SettingsBase2 info in changes[0].Children())
        {
            foreach (String s in Names)
            {
                // A child whose Key equals any parsed cell name is enabled. Other children are
                // left as they are.
                if (info.Key() == s)
                {
                    info.SetEnabled(true);
                    break;
                }
            }
        }
    }

}
