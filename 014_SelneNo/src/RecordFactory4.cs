/*
 * Provides the transformer for IHasTransformer callers: each GetTransformer call returns a new
 * PolylineShape2 typed as StyledElement.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

[TagAttribute]
internal sealed class RecordFactory4 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new PolylineShape2();
    }
}
