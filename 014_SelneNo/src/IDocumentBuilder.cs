/// <summary>
/// Builder producing a path builder from a collection, plus entries, records and font nodes.
/// </summary>
internal interface IDocumentBuilder
{
    IPathBuilder TransformInput(CloneableCollection p0);

    IMetadataHolder BuildEntry(DocumentBase p0);

    RecordEntry BuildRecord(DocumentBase p0);


        TreeNode4 BuildFontNode(StreamSource3 p0, FontFile5 p1);
}
