/*
 * Gathers bytes from the inherited buffer after one ASCII prefix into a LeaderContext.
 * TryMatchSuffix reports a zero-length match at any ASCII digit. OnComplete then stores the
 * gathered bytes, tags the context as numeric and disables the writer. ResetState creates the
 * context and byte list, so it must run before AdvanceIndex.
 */
using System.Collections;
using System.Text;

internal sealed class ByteEntryWriter : SafeInvoker
{
private LeaderContext dataBlock;

/// <summary>
/// Holds one boxed byte per AdvanceIndex call, in buffer order, until OnComplete turns it into a
/// byte array.
/// </summary>
private ArrayList collectedBytes;
public ByteEntryWriter(BufferSettings settings, SafeInvoker next)
: base(settings, next)
{
suffixes = new byte[][]{
};
prefixes = new byte[][]{Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923435612))};
}

public LeaderContext GetDataBlock()
{
return dataBlock;}

public void SetDataBlock(LeaderContext value)
{
dataBlock = value;}
	public override void ResetState()
{
dataBlock = new LeaderContext();collectedBytes = new ArrayList();base.ResetState();}
protected 	override 	bool TryMatchSuffix(int index, out byte[] suffix, out int position)
{
// A digit gives position equal to index and an empty suffix, so no suffix bytes follow the match.
position = -1;suffix = null;if (AsciiNumberParser.IsDigitAt(buffer, index))
{
position = index;suffix = new byte[0];return true;}
return false;}

protected 	override 	void AdvanceIndex(int index)
{
collectedBytes.Add(buffer[index]);base.AdvanceIndex(index);}

protected 	override 	void OnComplete()
{
dataBlock.SetContextData((byte[])collectedBytes.ToArray(typeof(byte)));dataBlock.SetOwner(OwnerObject.Numeric);SetEnabled(false);base.OnComplete();}
}
