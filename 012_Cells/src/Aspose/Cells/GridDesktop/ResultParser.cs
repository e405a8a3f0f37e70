/*
 * Builds QueryOptions2 results from a store, a provider and an optional byte transform. ParseChars
 * converts characters with Base64Codec.aeer and ParseStream takes bytes from bvdd. Both run the
 * optional transform and then ParseBytes, which writes the data through a stream obtained from the
 * provider into a buffer. ParseRecord instead builds its result from a jhs object. Failures are
 * rethrown as DecryptionException with a pooled prefix, the original message and the cause.
 */
using System;

namespace Aspose.Cells.GridDesktop
{
	sealed class ResultParser
	{
		private readonly ArchiveStore store;
		private readonly mo provider;
		private readonly ihh transform;
		public ResultParser(ArchiveStore store, mo provider, ihh transform)
		{
			this.store = store;
			this.provider = provider;
			this.transform = transform;
		}
		public QueryOptions2 ParseChars(char[] text)
		{
			return this.ParseBytes(this.ApplyTransform(Base64Codec.aeer(text)));
		}
		public QueryOptions2 ParseStream(CertificateData data)
		{

			try
			{
				QueryOptions2 result = this.ParseBytes(this.ApplyTransform(data.bvdd()));
				return result;
			}
			catch (System.IO.IOException ex)
			{
				// Only IOException is wrapped here; a DecryptionException from ParseBytes passes
				// through as it is.
				throw new DecryptionException(StringPool.Lookup(-188294351) + ex.Message, ex);
			}
		}
		public QueryOptions2 ParseRecord(EncryptedDataInfo info)
		{
			jhs decryptor = new jhs(info);
			Algorithm issuer = info.GetIssuer();
			Algorithm algorithm = (Algorithm) ((jrt) provider).blgd();
			try
			{
				PayloadHolder payload = decryptor.bwjj(provider);
				DerBitString key = new DerBitString(store.mch(((KeyBytes) provider.mxe()).GetKey()).aogi());
				Algorithm storeAlgorithm = (Algorithm) store.mcg();
				return new QueryOptions2(issuer, algorithm, key, storeAlgorithm, null, new DerBitString(payload.ToBytes()));
			}
			catch (System.Exception ex)
			{
				throw new DecryptionException(StringPool.Lookup(-188294381) + ex.Message, ex);
			}
		}
		private QueryOptions2 ParseBytes(byte[] data)
		{
			WriteOnlyStream buffer = new WriteOnlyStream();
			System.IO.Stream output = ((jrt) provider).blgd((System.IO.Stream) buffer).avau();
			try
			{
				output.Write(data, 0, data.Length);
				// Output is closed inside the try, before buffer is read further down. If Write
				// throws, the close is skipped and the error is rethrown.
				StreamUtil.CloseStream(output);
			}
			catch (System.IO.IOException ex)
			{
				throw new DecryptionException(StringPool.Lookup(-188294165) + ex.Message, ex);
			}
			// Unlike ParseRecord, no issuer is set here, so the result carries null in that slot.
			Algorithm issuer = null;
			Algorithm algorithm = (Algorithm) ((jrt) provider).blgd();
			DerBitString key;
			try
			{
				key = new DerBitString(store.mch(((KeyBytes) provider.mxe()).GetKey()).aogi());
			}
			catch (System.Exception ex)
			{
				throw new DecryptionException(StringPool.Lookup(-188294381) + ex.Message, ex);
			}
			Algorithm storeAlgorithm = (Algorithm) store.mcg();
			DerBitString content = new DerBitString(buffer.ToArray());
			return new QueryOptions2(issuer, algorithm, key, storeAlgorithm, null, content);
		}
		private byte[] ApplyTransform(byte[] data)
		{
			// With no transform, the same array is passed on unchanged.
			if (transform != null)
			{
				return transform.brhi(data);
			}
			return data;
		}
	}
}
