/// <summary>
/// Document node and layer mapper that also exposes display name, alias, label, caption, tooltip
/// and hint.
/// </summary>
internal interface ILocalizedNames: IDocumentNode2, ILayerMapper
{
    string GetDisplayName();

    string GetAlias();

    string GetLabel();

    string GetCaption();

    string GetTooltip();

    string GetHint();
}
