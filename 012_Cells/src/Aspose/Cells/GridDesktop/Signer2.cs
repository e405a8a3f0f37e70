/*
 * Computes a keyed transform of byte data. It picks an engine from the key's runtime type and
 * checks every argument in the constructor so that Compute can rely on them.
 */
using System;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class Signer2 : BinaryTransform
	{
		protected readonly BaseMessage provider;
		protected readonly ItemCollection12 algorithm;
		protected readonly FlaggedEquatable key;
		protected readonly BytePair parameters;
		protected readonly IDataTransform engine;
		public Signer2(BaseMessage provider, ItemCollection12 algorithm, FlaggedEquatable key, BytePair parameters)
		{
			if (algorithm == null)
			{
				throw new ArgumentNullException(StringPool.Lookup(-188381530));
			}
			if (algorithm.IsEmpty())
			{
				throw new ArgumentException(StringPool.Lookup(-188381593), StringPool.Lookup(-188381525));
			}
			if (key == null)
			{
				throw new ArgumentNullException(StringPool.Lookup(-188381565));
			}
			if (!key.GetFlag())
			{
				throw new ArgumentException(StringPool.Lookup(-188381621), StringPool.Lookup(-188381548));
			}
			// When StreamIO.azeb reports true for the provider, parameters are required, because
			// Compute then passes them to ApplyWithKey.
			if (StreamIO.azeb(provider) && parameters == null)
			{
				throw new ArgumentException(StringPool.Lookup(-188381543), StringPool.Lookup(-188376764));
			}
			// KeyHolder, BoundKey and Endpoint keys each get their own engine; any other key type
			// is rejected.
			if (key is KeyHolder)
			{
				engine = new cwq();
			}
			else if (key is BoundKey)
			{
				engine = new izu();
			}
			else
			{
				if (!(key is Endpoint))
				{
					throw new ArgumentException(StringPool.Lookup(-188381654) + StreamUtil.GetTypeName(key), StringPool.Lookup(-188376759));
				}
				engine = new cmk();
			}
			// The engine receives the provider before the fields are stored.
			engine.Write(provider);
			this.provider = provider;
			this.algorithm = algorithm;
			this.key = key;
			this.parameters = parameters;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public override ItemCollection12 Algorithm()
		{
			return algorithm;
		}
		public override byte[] Compute(byte[] data)
		{
			try
			{
				if (StreamIO.azeb(provider))
				{
					return engine.ApplyWithKey(parameters, key, data);
				}
				return engine.Apply(key, data);
			}
			catch (djp ex)
			{
				// Engine failures of type djp are rethrown as ProtocolException2 with the byte
				// value 80, keeping the original exception as the inner one.
				throw new ProtocolException2((byte)80, ex);
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		public override BytePair GetKey()
		{
			return parameters;
		}
	}
}
