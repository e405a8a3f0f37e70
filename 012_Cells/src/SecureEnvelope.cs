/*
 * Signs and reads a framed message using a digest provider bound through Bind. Sign needs the
 * keyHandle that ReadFrom assigns, and writes the frame's two blocks followed by an emj built from
 * the derived pair and the provider's hash. ReadFrom reads the key and name through a TeeStream3
 * carrying a tracker, builds a transform over the same two blocks and verifies the header value,
 * throwing code 51 on mismatch.
 */
using System.IO;

internal sealed class SecureEnvelope : ResponseHandler
{
	protected IDigestProvider cipher;

	public override void Bind(ValueNode node)
	{
		// A node that is not a digest provider is rejected with code 80 before any state changes.
		if (!(node is IDigestProvider))
		{
			throw new ProtocolException2((byte)80);
		}
		mdo(node.Algorithm());
		cipher = (IDigestProvider)node;
	}

	public override byte[] Sign()
	{
		if (keyHandle == null)
		{
			throw new ProtocolException2((byte)80);
		}
		cww output = new cww();
		signature = KeyHelper.SendAndRead(yej.nrt(), keyHandle, output);
		BytePair pair = StreamIO.azdz(yej, cipher);
		BlockCipher block = StreamIO.azdz(pair);
		Frame frame = yej.nru();
		// The first block and then the second are fed in the same order that CreateTransform
		// appends them, so both paths process identical input.
		block.WriteBytes(frame.FirstBlock, 0, frame.FirstBlock.Length);
		block.WriteBytes(frame.SecondBlock, 0, frame.SecondBlock.Length);
		output.ajlk(block);
		byte[] hash = Decryptor.azak(block);
		byte[] hashResult = cipher.Compute(hash);
		new emj(pair, hashResult).atud(output);
		byte[] result = output.ToArray();
		return result;
	}

	public override void ReadFrom(Stream input)
	{
		Frame frame = yej.nru();
		jlz tracker = new jlz();
		Stream tee = new TeeStream3(input, tracker);
		keyHandle = KeyHelper.ReadVerifiedKey(keyProvider, tee);
		stream = new PixelSource2(KeyHelper.ReadName(tee), keyHandle);
		emj header = yek(input);
		ByteSink transform = CreateTransform(codec, header.atud(), frame);
		tracker.bxwd(transform);
		if (!transform.Verify(header.atue()))
		{
			throw new ProtocolException2((byte)51);
		}
	}

	protected ByteSink CreateTransform(IDataTransform transform, BytePair pair, Frame frame)
	{
		ByteSink sink = transform.DecodeWithKey(pair, certificate);
		sink.AppendBytes(frame.FirstBlock, 0, frame.FirstBlock.Length);
		sink.AppendBytes(frame.SecondBlock, 0, frame.SecondBlock.Length);
		return sink;
	}
}
