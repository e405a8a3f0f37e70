using ZenbeMex.Fonts;

namespace ZenbeMex.Layout
{
	sealed class Sob : nlb
	{
		public Sob(Hzb core) : base(core) { }

		/// <summary>
		/// Gets Layout entity mapped by this layout collector node.
		/// </summary>
		public Hzb GetEntity()
		{
			return Entity();
		}

		public override string ToString()
		{
			// The prefix text comes from an encrypted string table, followed by the mapped
			// entity's text.
			return EncryptedStrings.Get(-612709706) + GetEntity();
		}
	}
}
