/*
 * Defers decoding of a DER sequence by keeping the raw bytes until the first indexer, enumeration
 * or count call. That call reads every element into the base collection and drops the bytes. Until
 * then, WriteTo re-emits the stored bytes under tag 48, the DER sequence tag, without parsing
 * them.
 */
using System.Collections;
using Aspose.Cells;

internal sealed class LazyByteSequence : DerSequence
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] encoded;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public override SerializableBase this[int index]
	{
		get
		{
			EnsureParsed();
			return base[index];
		}
	}

	internal LazyByteSequence(byte[] data)
	{
		encoded = data;
	}

	private void EnsureParsed()
	{
		lock (this)
		{
			if (encoded != null)
			{
				ElementCollection items = new ElementCollection();
				BinaryRecordReader reader = new ByteStreamReader(encoded);
				SerializableBase item;
				while ((item = reader.bate()) != null)
				{
					items.xgz(item);
				}
				ancx = items.xhb();
				// Clearing the bytes marks parsing as done, so later calls and WriteTo use the
				// parsed elements; both steps run under the same lock.
				encoded = null;
			}
		}
	}

	public override IEnumerator GetEnumerator()
	{
		EnsureParsed();
		return base.GetEnumerator();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int ItemCount()
	{
		EnsureParsed();
		return base.ItemCount();
	}

	internal override void WriteTo(TaggedWriter writer)
	{
		lock (this)
		{
			if (encoded == null)
			{
				base.WriteTo(writer);
			}
			else
			{
				writer.WriteTaggedBytes(48, encoded);
			}
		}
	}
}
