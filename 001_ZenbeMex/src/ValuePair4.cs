/*
 * Holds three values: one FirstValue and two HeaderBlock numbers, built either directly or by
 * parsing a three-item argument list from an object or stream. ToSequence writes them back out as
 * one collection in the same order.
 */
using System;

internal sealed class ValuePair4 : NodeBase2
{
		private ValuePair4(ArgumentList arguments)
		{
				int num = arguments.Count;
				// Exactly three items are required; the message has the actual count appended, so
				// four items yield a message ending in "4".
				if (num != 3)
				{
						throw new ArgumentException(StringTable2.Lookup(-2077907819) + num.ToString(), StringTable2.Lookup(-2077952668));
				}
				this.first = FirstValue.bezq(arguments[0]);
				this.second = HeaderBlock.ewhj(arguments[1]);
				this.third = HeaderBlock.ewhj(arguments[2]);
		}

		public ValuePair4(FirstValue first, int second, int third)
		{
				if (first == null)
				{
						// Only the first value is checked for null; the two integers are wrapped
						// in new HeaderBlock instances.
						throw new ArgumentNullException(StringTable2.Lookup(-2077952623));
				}
				this.first = first;
				this.second = new HeaderBlock(second);
				this.third = new HeaderBlock(third);
		}

		public static ValuePair4 FromObject(object value)
		{
				ValuePair4 result;
				if (value == null)
				{
						// Null maps to null, and an existing instance is returned as is without
						// parsing.
						result = null;
				}
				else
				{
						ValuePair4 pair = value as ValuePair4;
						if (pair != null)
						{
								result = pair;
						}
						else
						{
								result = new ValuePair4(ArgumentList.amml(value));
						}
				}
				return result;
		}

		public static ValuePair4 FromStruct(SourceStream stream, bool flag)
		{
				return new ValuePair4(ArgumentList.amml(stream, flag));
		}

		public static ValuePair4 FromStructLoose(SourceStream stream, bool flag)
		{
				return new ValuePair4(ArgumentList.ammm(stream, flag));
		}

		public FirstValue GetFirst()
		{
				return this.first;
		}

		public BigNumber GetSecondValue()
		{
				return this.second.ewhl();
		}

		public BigNumber GetThirdValue()
		{
				return this.third.ewhl();
		}

		public override AsnObject ToSequence()
		{
				// The order first, second, third matches the argument order the parsing
				// constructor reads.
				return new ValueCollection2(new NodeBase2[]
				{
						this.first,
						this.second,
						this.third
				});
		}

		private readonly FirstValue first;

		private readonly HeaderBlock second;

		private readonly HeaderBlock third;
}
