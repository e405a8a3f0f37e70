/*
 * Collects the parts of a signed structure through chained calls and produces a SigningContext.
 * Most Add methods pass their data straight to a PayloadWriter, while extensions and certificates
 * are buffered and the signer is held until a Build method runs. Building writes the algorithm and
 * the buffered extensions, then takes a Header3 from the writer. It then signs the DER sequence of
 * header and signer through a Transport. Finally it wraps header, signer, signature and any
 * certificates in Credentials.
 */
using Aspose.Cells.GridDesktopForWindows;

namespace Aspose.Cells.GridDesktopForWindows
{
	internal sealed class MessageBuilder
	{
		private PayloadWriter writer;

		private ChallengeData signer;

		/// <summary>
		/// Buffered rather than written at once; ApplyAlgorithm writes them as one array right
		/// after the algorithm.
		/// </summary>
		private System.Collections.IList extensions = StreamUtil.CreateArrayList();

		private System.Collections.IList certificates = StreamUtil.CreateArrayList();

		public MessageBuilder(int version, AreaReference first, AreaReference second)
		{
			writer = new PayloadWriter(version, first, second);
		}

		public MessageBuilder AddBytes(byte[] data)
		{
			writer.amgy(data);
			return this;
		}

		public MessageBuilder AddRecord(ItemCollection items)
		{
			writer.amgw(items);
			return this;
		}

		public MessageBuilder AddExtension(IdentifiedValue extension)
		{
			extensions.Add(extension);
			return this;
		}

		public MessageBuilder AddSegment(IsoDateTimeValue segment)
		{
			writer.amgw(segment);
			return this;
		}

		public MessageBuilder AddHash(byte[] data)
		{
			writer.amgx(data);
			return this;
		}

		public MessageBuilder AddTrailer(byte[] data)
		{
			writer.amha(data);
			return this;
		}

		public MessageBuilder AddPadding(byte[] data)
		{
			writer.amgw(data);
			return this;
		}

		public MessageBuilder AddFooter(byte[] data)
		{
			writer.amgz(data);
			return this;
		}

		public MessageBuilder SetSigner(ChallengeData value)
		{
			signer = value;
			return this;
		}

		public MessageBuilder AddCertificate(CertificateData certificate)
		{
			certificates.Add(certificate);
			return this;
		}

		public SigningContext BuildFromRequest(FormatterStep step)
		{
			// Checked first, so no stream is created when SetSigner was never called.
			if (signer == null)
			{
				throw new System.InvalidOperationException(StringPool.Lookup(-188286190));
			}
			Transport transport = step.CreateStream();
			if (!(step.Target() is Algorithm))
			{
				throw new System.ArgumentException(StringPool.Lookup(-188285957));
			}
			// Runs before writer.amgw() returns the header, so the algorithm and extensions are
			// written ahead of taking it.
			ApplyAlgorithm((Algorithm)step.Target());
			Header3 header = writer.amgw();
			DerBitString signature = new DerBitString(ComputeSignature(transport, header, signer));
			return CreateContext(header, signature);
		}

		public SigningContext BuildFromResponse(ResourceProviderBase provider)
		{
			if (signer == null)
			{
				throw new System.InvalidOperationException(StringPool.Lookup(-188286190));
			}
			Transport transport = provider.CreateStream();
			// Unlike BuildFromRequest there is no type check here, so a loader that is not an
			// Algorithm raises InvalidCastException at this cast.
			ApplyAlgorithm((Algorithm)provider.CreateLoader());
			Header3 header = writer.amgw();
			DerBitString signature = new DerBitString(ComputeSignature(transport, header, signer));
			return CreateContext(header, signature);
		}

		private void ApplyAlgorithm(Algorithm algorithm)
		{
			writer.amgw(algorithm);
			if (extensions.Count > 0)
			{
				IdentifiedValue[] array = new IdentifiedValue[extensions.Count];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = (IdentifiedValue)extensions[i];
				}
				writer.amgw(array);
			}
		}

		private SigningContext CreateContext(Header3 header, DerBitString signature)
		{
			if (certificates.Count > 0)
			{
				KeyWrapper[] array = new KeyWrapper[certificates.Count];
				for (int i = 0; i < array.Length; i++)
				{
					// Each certificate's bvdd bytes go through Asn1Object.ageq and
					// KeyWrapper.Wrap, keeping the order in which certificates were added.
					byte[] encoded = ((CertificateData)certificates[i]).bvdd();
					array[i] = KeyWrapper.Wrap(Asn1Object.ageq(encoded));
				}
				return new SigningContext(new Credentials(header, signer, signature, array));
			}
			return new SigningContext(new Credentials(header, signer, signature));
		}

		/// <summary>
		/// The header and challenge are DER-encoded as one sequence and written to the transport's
		/// stream before CreateContent is called for the result. The result may be a
		/// StreamDataProvider, a ByteResult or a raw byte array; any other type throws
		/// InvalidOperationException.
		/// </summary>
		private byte[] ComputeSignature(Transport transport, Header3 header, ChallengeData challenge)
		{
			ElementCollection collection = new ElementCollection();
			collection.xgz((SerializableBase)header);
			collection.xgz((SerializableBase)challenge);
			byte[] array = new DerSequence(collection).Serialize();
			transport.Stream().Write(array, 0, array.Length);
			object content = transport.CreateContent();
			if (content is StreamDataProvider)
			{
				return ((StreamDataProvider)content).GetBytes();
			}
			if (content is ByteResult)
			{
				return ((ByteResult)content).GetBytes();
			}
			if (content is byte[])
			{
				return (byte[])content;
			}
			throw new System.InvalidOperationException(StringPool.Lookup(-188286027));
		}
	}
}
