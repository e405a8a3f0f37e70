// ReSharper disable once IdentifierTypo
namespace Aspose.OmrApi.Barcode;

/// <summary>
/// Singly linked node holding one vUz payload and a reference to the next node; that reference
/// stays null until SetNext is called.
/// </summary>
internal sealed class ChainNode
{
    private vUz payload;
    private ChainNode next;

    public vUz GetPayload()
    {
        return payload;
    }

    public void SetPayload(vUz d)
    {
        payload = d;
    }

    public ChainNode GetNext()
    {
        return next;
    }

    public void SetNext(ChainNode d)
    {
        next = d;
    }
}
