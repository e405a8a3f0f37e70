/*
 * Wraps a three-part structure of a Header, an Algorithm and an AlgorithmIdentifier4. It can be
 * built from values or read from an ElementSet, and it turns back into a NodeWrapper holding the
 * same three parts in the same order.
 */
using System;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class AlgorithmEntry : SerializableBase
	{
		private Header version;
		private Algorithm algorithm;
		private AlgorithmIdentifier4 value;
		public AlgorithmEntry(Algorithm algorithm, AlgorithmIdentifier4 value)
		{
			version = new Header(0);
			this.algorithm = algorithm;
			this.value = value;
		}
		/// <summary>
		/// Reads the parts by fixed positions 0, 1 and 2, the order GetIdentity writes them in, so
		/// the set needs at least three elements.
		/// </summary>
		public AlgorithmEntry(ElementSet elements)
		{
			version = (Header)elements[0];
			algorithm = Algorithm.cbac(elements[1]);
			value = AlgorithmIdentifier4.oyv(elements[2]);
		}
		public static AlgorithmEntry GetInstance(Source source, bool isExplicit)
		{
			return FromObject(ElementSet.FromAsn1Object(source, isExplicit));
		}
		public static AlgorithmEntry FromObject(object obj)
		{
			// Null comes back as null, and an existing entry is returned unchanged rather than
			// rebuilt.
			if (obj == null || obj is AlgorithmEntry)
			{
				return (AlgorithmEntry)obj;
			}
			if (obj is ElementSet)
			{
				return new AlgorithmEntry((ElementSet)obj);
			}
			throw new ArgumentException(StringPool.Lookup(-188232325) + StreamUtil.GetTypeName(obj));
		}
		public Header GetAlgorithmId()
		{
			return version;
		}
		public Algorithm GetParameterSet()
		{
			return algorithm;
		}
		public AlgorithmIdentifier4 GetValue()
		{
			return value;
		}
		public override Asn1Object GetIdentity()
		{
			SerializableBase[] array = new SerializableBase[3];
			array[0] = version;
			array[1] = algorithm;
			array[2] = value;
			return new NodeWrapper(array);
		}
	}
}
