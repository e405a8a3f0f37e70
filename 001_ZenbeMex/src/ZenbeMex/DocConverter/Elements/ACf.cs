/*
 * An element of kind Foot with no TCfiFN counterpart that can join a preceding element only when
 * that element is of kind Character.
 */
namespace ZenbeMex.DocConverter.Elements
{
	internal sealed class ACf : yCf
	{
		internal ACf(xCf parent, int position) : base(parent, position)
		{
		}

		internal override TCf TCfiFN()
		{
			return null;
		}

		internal override bool TCfiFg(TCf previousElement)
		{
			// Both checks must pass before rCf.c decides; any failure answers false.
			if (QUJiFO() || previousElement.TCfiFx() != kCf.Character)
			{
				return false;
			}
			return rCf.c(this, previousElement);
		}

        internal override kCf TCfiFx()
        {
            return kCf.Foot;
        }
        protected override bool TCfiFw()
        {
            return false;
        }
    }

}
