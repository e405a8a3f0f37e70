/*
 * Imports one group element into a shape. Attributes are first read into a new djz. An asn object
 * is then fetched through the renderer's czjb indexer, using the same name key that ReadChildren
 * loops on, and it receives the attribute-read asin value through eeky. That object then becomes
 * the djz's asin value. The djz is attached to the shape before child elements are read, so every
 * child is imported with it. The shape's ezlf value and the own-group flag are applied last, to
 * whatever asin now holds.
 */
using ZenbeMex;

internal static class DocumentImporter2
{
    /// <summary>
    /// Optionally wraps shape into group and applies transformation.
    /// </summary>
    internal static void ImportDocument(ImportContext renderer, xig shape, bool isOwnGroup)
    {
        djz groupTransform = new djz();
        renderer.czjf(null);
        ReadTransform(renderer, groupTransform);

        asn svgGroup = (asn)renderer.czjb()[renderer.czje(), StringTable.cgza(1247610108), renderer.cziw(), true];
        // This must run before the asin setter below, because that setter replaces the value
        // ReadTransform stored, and that stored value is what eeky receives here.
        if (svgGroup != null && svgGroup.afgm() != null)
            svgGroup.afgm().eeky((AttributeContainer)groupTransform.asin());

        groupTransform.asin(svgGroup);

        shape.ezla(groupTransform);
        ReadChildren(renderer, shape, groupTransform);

        if (shape.ezlf() != null)
            groupTransform.asin().bjco(PointConverter.dosi(shape.ezlf().dekr().bjhe().acnr()));

        // ImportDocumentDefault passes false, so only direct callers asking for an own group reach
        // this call.
        if (isOwnGroup)
            groupTransform.asin().eekw(4040, true);
    }

    internal static void ImportDocumentDefault(ImportContext renderer, xig shape)
    {
        // Same import with isOwnGroup false.
        ImportDocument(renderer, shape, false);
    }

    private static void ReadTransform(ImportContext renderer, djz transform)
    {
        TokenReader3 enumerator = renderer.czja();
        // Each attribute is first offered to czir, and a true result skips it. Two names fill the
        // transform's asio and asin. Two more only raise a MajorFormattingLoss warning. Any other
        // name goes to czir together with the name just read.
        while (enumerator.aavb())
        {
            if (renderer.czir(enumerator))
                continue;
            string name = enumerator.aavj();
            if (name == StringTable.cgza(1247337958))
                transform.asio(enumerator.aavn());
            else if (name == StringTable.cgza(1247336852))
                transform.asin(enumerator.aavm());
            else if (name == StringTable.cgza(1247601212) || name == StringTable.cgza(1247139446))
                renderer.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247337923));
            else
                renderer.czir(StringTable.cgza(1247337923), enumerator.aavj());
        }
    }

    private static void ReadChildren(ImportContext renderer, xig shape, djz groupTransform)
    {
        TokenReader3 enumerator = renderer.czja();
        // Loops while aaux accepts the group key. Two child names both go to cii.apvt and differ
        // only in its final flag; anything else is passed to aauy.
        while (enumerator.aaux(StringTable.cgza(1247610108)))
        {
            string name = enumerator.aavj();
            if (name == StringTable.cgza(1247610040))
                cii.apvt(renderer, shape, groupTransform, false);
            else if (name == StringTable.cgza(1247336877))
                cii.apvt(renderer, shape, groupTransform, true);
            else
                enumerator.aauy();
        }
    }
}
