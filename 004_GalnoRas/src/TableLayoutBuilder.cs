/*
 * Finds table layouts on a page of text areas. It makes one attempt for each
 * TemplateTableParameters entry, or a single attempt over the whole page when no parameters are
 * given. Each attempt takes the areas inside the entry's rectangle, or all areas, and builds a
 * layout with TemplateTableBuilder when more than one vertical separator is given, otherwise with
 * TableLayoutBuilder2. Only layouts that pass the minimum row and column checks are collected. The
 * loop stops after an attempt that had areas but produced no layout.
 */
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;

internal static class TableLayoutBuilder
{
    public static IList<TemplateTableLayout> BuildTableLayouts(IEnumerable<PageTextArea> textPage, TemplateTableParameters[] parameters)
    {
        int currTable = 0;
        List<PageTextArea> pageAreas;
        bool areTablesParamsDefined = parameters != null && parameters.Length > 0;
        List<TemplateTableLayout> layouts = new List<TemplateTableLayout>();
        TemplateTableLayout currTableLayout = null;
        do
        {
            // choose area to analyze and extract page areas
            pageAreas = null;
            // A null or empty parameters array gives one pass over all areas, and so does an entry
            // without a rectangle.
            if (areTablesParamsDefined && parameters[currTable].Rectangle != null)
            {
                // return table layout, extracted from specified area, if specified
                var area = new PageAreaOptions(parameters[currTable].Rectangle);
                pageAreas = GetTextPageAreas(textPage, area);
            }
            else
            {
                pageAreas = new List<PageTextArea>(textPage);
            }

            // extract table layout
            if (pageAreas.Count > 0)
            {
                // If no areas fall inside the rectangle, currTableLayout keeps the previous
                // attempt's value, and the loop goes on because pageAreas.Count is 0.
                currTableLayout = ExtractTemplateTableLayout(areTablesParamsDefined ? parameters[currTable] : null, layouts, pageAreas);
            }

            // call next cycle if table areas defined
            currTable++;
        }
        while (areTablesParamsDefined && currTable < parameters.Length && (currTableLayout != null || pageAreas.Count == 0));

        return layouts;
    }

    private static TemplateTableLayout ExtractTemplateTableLayout(TemplateTableParameters param, List<TemplateTableLayout> layouts, List<PageTextArea> pageAreas)
    {
        // Callers pass only non-empty lists, so index 0 exists, and the first area's page size is
        // used for all of them.
        var pageSize = pageAreas[0].Page.Size;
        var tableLayout = param != null && param.VerticalSeparators != null && param.VerticalSeparators.Count > 1
            ? TemplateTableBuilder.BuildLayout(pageAreas, pageSize, param)
            : TableLayoutBuilder2.CreateLayout(pageAreas, pageSize, param);

        // A layout that fails CheckTableLayout is still returned, so the caller keeps looping even
        // though the layout is not collected.
        if (tableLayout != null && CheckTableLayout(tableLayout, param))
        {
            layouts.Add(tableLayout);
        }

        return tableLayout;
    }

    private static List<PageTextArea> GetTextPageAreas(IEnumerable<PageTextArea> textPage, PageAreaOptions area)
    {
        var areaTextPages = new List<PageTextArea>();
        foreach (var item in textPage)
        {
            if (AreaFilter.IsInsideLimits(item.Rectangle, area))
            {
                areaTextPages.Add(item);
            }
        }

        return areaTextPages;
    }

    private static bool CheckTableLayout(TemplateTableLayout tableLayout, TemplateTableParameters param)
    {
        if (param == null)
        {
            return true;
        }

        // N separators bound N-1 rows or columns; for example, 4 horizontal separators with
        // MinRowCount 4 give 3 rows, which fails the check.
        bool isTooFewHorzSeparators = param.MinRowCount is var minHorzCount && tableLayout.HorizontalSeparators.Count - 1 < minHorzCount;
        bool isTooFewVertSeparators = param.MinColumnCount is var minVertCount && tableLayout.VerticalSeparators.Count - 1 < minVertCount;

        return !isTooFewHorzSeparators && !isTooFewVertSeparators;
    }
}
