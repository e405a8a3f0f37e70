/*
 * A GroupResult whose exchange data is bound to an IDigestProvider: Serialize writes the
 * parameters, then appends a header carrying a value computed from a digest over the frame's two
 * blocks and the body, and Deserialize recomputes it and rejects mismatches. AssignCipher must run
 * before Serialize, since Serialize uses cipher.
 */
using System.IO;

namespace Aspose.Cells.GridDesktop
{
	internal sealed class OrderResult : GroupResult
	{
		/// <summary>
		/// 加密数据。
		/// </summary>
		protected IDigestProvider cipher;

		/// <summary>
		/// Anything that is not an IDigestProvider is rejected with code 80 before mdo runs, so a
		/// failed call changes no state.
		/// </summary>
		public override void AssignCipher(ValueNode value)
		{
			if (!(value is IDigestProvider))
			{
				throw new ProtocolException2((byte)80);
			}
			mdo(value.Algorithm());
			cipher = (IDigestProvider) value;
		}

		public override byte[] Serialize()
		{
			SinkMemoryStream _Stream = new SinkMemoryStream();
			mdm = ect.argw(yej.nrt(), mdh, mdi, _Stream);
			BytePair keyPair = StreamIO.azdz(yej, cipher);
			BlockCipher block = StreamIO.azdz(keyPair);
			Frame frame = yej.nru();
			// The frame blocks enter the digest before the body; CreateOutputStream appends the
			// same two blocks in the same order on the read side, so changing either order breaks
			// Verify.
			block.WriteBytes(frame.FirstBlock, 0, frame.FirstBlock.Length);
			block.WriteBytes(frame.SecondBlock, 0, frame.SecondBlock.Length);
			_Stream.WriteTo(block);
			byte[] digest = Decryptor.azak(block);
			byte[] hashKeyBytes = cipher.Compute(digest);
			// The emj header is written after the body into the same stream, so the output is the
			// body followed by the header.
			new emj(keyPair, hashKeyBytes).atud(_Stream);
			return _Stream.ToArray();
		}

		public override void Deserialize(Stream input)
		{
			Frame frame = yej.nru();
			jlz tracker = new jlz();
			Stream tee = new TeeStream3(input, tracker);
			CurveParameters2 parameters = ect.argw(mdh, mdi, tee);
			byte[] payload = StreamIO.azef(tee);
			emj header = yek(input);
			ByteSink sink = CreateOutputStream(mdg, header.atud(), frame);
			tracker.bxwd(sink);
			// A mismatch throws code 51 before mdn is assigned, so mdn is set only for verified
			// input.
			if (!sink.Verify(header.atue()))
			{
				throw new ProtocolException2((byte)51);
			}
			mdn = ect.argw(ect.argw(mdi, parameters, payload));
		}

		public override void ValidateHeader(DataPacket packet)
		{
			// Every payload byte must be 1, 2 or 64; an empty payload passes.
			foreach (byte value in packet.GetPayload())
			{
				if (value != 1 && value != 2 && value != 64)
				{
					throw new ProtocolException2((byte)47);
				}
			}
		}

		public override void EnsureCipher(ValueNode value)
		{
			// Type check only; unlike AssignCipher, nothing is stored.
			if (!(value is IDigestProvider))
			{
				throw new ProtocolException2((byte)80);
			}
		}

		protected ByteSink CreateOutputStream(IDataTransform transform, BytePair key, Frame frame)
		{
			ByteSink sink = transform.DecodeWithKey(key, mdk);
			sink.AppendBytes(frame.FirstBlock, 0, frame.FirstBlock.Length);
			sink.AppendBytes(frame.SecondBlock, 0, frame.SecondBlock.Length);
			return sink;
		}
	}
}
