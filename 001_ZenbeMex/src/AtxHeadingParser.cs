/// <summary>
/// Accepts a line only when bmha passes, bmht() is at most 3, bmhp() has 1 to 6 characters and
/// bmhr() is empty or starts with a character dwld accepts. It then stores bmhr() and calls afer
/// with bmhp()'s length.
/// </summary>
internal sealed class AtxHeadingParser : asb
{

		public AtxHeadingParser()
		{
		}

		internal override bool TryParseLine(string line, int position)
		{
			if (!bmha(line, position))
				return false;
			if (bmht() > 3)
				return false;
			if (bmhp().Length < 1 || bmhp().Length > 6)
				return false;
			if (bmhr().Length > 0 && !StringHelper.dwld((int)bmhr()[0]))
				return false;
			fbfq().Add(bmhr());
			afer(bmhp().Length);
			return true;
		}

		protected override bool IsHeadingMarker(char character)
		{
			return character == '#';
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override BlockKind2 GetKind()
		{
			return BlockKind2.AtxHeading;
		}
}
