/*
 * Renders a ChildBase node in two forms: GetDisplayName gives an empty string when IsEmpty holds
 * and otherwise calls ClearState before returning a fixed resource string, while ExtractCore
 * builds markup from an AreaCollection, emitting one fragment per area whose X offset equals the
 * collection's start offset.
 */
using System.Text;

/// <summary>
/// Table container.
/// </summary>
internal sealed class OrderClause : ChildBase
{
    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <returns>
    /// The text.
    /// </returns>
    public override string GetDisplayName()
    {
        if (IsEmpty())
        {
            return string.Empty;
        }

        ClearState();
        return ResourceStrings.GetString(844073448);
    }

    /// <summary>
    /// Builds the markup of the table.
    /// </summary>
    /// <param name="areas">
    /// The areas.
    /// </param>
    /// <param name="settings">
    /// The settings.
    /// </param>
    /// <returns>
    /// The markup string.
    /// </returns>
    protected override string ExtractCore(AreaCollection areas, ParserSettings2 settings)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // An empty clause still produces the full markup below; this only adds one extra leading
        // fragment.
        if (IsEmpty())
        {
            stringBuilder.Append(ResourceStrings.GetString(844073369));
        }

        stringBuilder.Append(ResourceStrings.GetString(844073392));
        for (int i = 0; i < areas.GetItemCount(); i++)
        {
            RenderSettings area = areas[i];
            // Areas at any other X offset add nothing to the markup.
            if (area.GetOffsetX() == areas.GetStartOffset())
            {
                stringBuilder.Append(ResourceStrings.GetString(844073381));
                // Width and height are written only when above 1, so an area 1 wide and 3 high
                // gets just the height fragment, formatted with 3.
                if (area.GetWidth() > 1)
                {
                    stringBuilder.AppendFormat(ResourceStrings.GetString(844073391), area.GetWidth());
                }

                if (area.GetHeight() > 1)
                {
                    stringBuilder.AppendFormat(ResourceStrings.GetString(844073050), area.GetHeight());
                }

                // A null or empty label falls back to a fixed fragment instead of formatting the
                // label into the markup.
                if (string.IsNullOrEmpty(area.GetLabel()))
                {
                    stringBuilder.Append(ResourceStrings.GetString(844072448));
                }
                else
                {
                    stringBuilder.AppendFormat(ResourceStrings.GetString(844073073), area.GetLabel());
                }
            }
        }

        stringBuilder.Append(ResourceStrings.GetString(844073057));
        return stringBuilder.ToString();
    }
}
