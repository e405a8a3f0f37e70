/*
 * Gives a read-only view over an IPacket. Fill maps to Body; line, effect and text map to First,
 * Second and Third; visibility maps to IsComplete; and outline maps to Trailer. Each value is
 * fetched again on every call.
 */
namespace ZenbeMex
{
	internal sealed class FormatProxy
	{
		public FormatProxy(IPacket renderbase)
		{
			this.packet = renderbase;
		}

		public BodyBlock GetFillFormat()
		{
			return this.packet.Body();
		}

		public EffectFormat GetLineFormat()
		{
			return this.packet.First();
		}

		public EffectFormat GetEffectFormat()
		{
			return this.packet.Second();
		}

		public EffectFormat GetTextFormat()
		{
			return this.packet.Third();
		}

		public bool IsVisible()
		{
			return this.packet.IsComplete();
		}

		public IBytesSource GetOutlineFormat()
		{
			return this.packet.Trailer();
		}

		private readonly IPacket packet;
	}
}
