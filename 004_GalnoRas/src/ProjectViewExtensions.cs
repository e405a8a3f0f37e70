/*
 * Builds a ProjectView from the project's default view table, with one Gantt chart column per
 * table field.
 */
using PribeVik;
using PribeVik.Util;
using PribeVik.Visualization;
using System.Collections.Generic;

internal static class ProjectViewExtensions
{
    public static ProjectView ToProjectView(this Project project)
    {
        View view = project?.DefaultView;
        // Returns null when there is no project, view or table, or when the table type is not the
        // default ItemType.
        if (view?.Table == null) return null;
        if (view.Table.TableType != default(ItemType)) return null;

        List<ViewColumn> viewColumns = new List<ViewColumn>();
        foreach (TableField f in view.Table.TableFields)
        {
            string title = getTableFieldTitle(project, f);
            // A field width of 10 becomes a column width of 50.
            viewColumns.Add(new GanttChartColumn(title, f.Width * 5, f.Field));
        }
        return new ProjectView(viewColumns);
    }

    private static string getTableFieldTitle(Project project, TableField field)
    {
        // Title lookup order is the field's own title, then the extended attribute alias, then the
        // default field title.
        if (!string.IsNullOrEmpty(field.Title))
            return field.Title; // aka custom title

        ExtendedAttributeDefinition attributeDef = project.ExtendedAttributes.GetById((int)field.Field);
        if (attributeDef?.Alias != null)
            return attributeDef.Alias;

        return FieldHelper.GetDefaultFieldTitle(field.Field);
    }
}
