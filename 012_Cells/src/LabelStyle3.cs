/*
 * Label component with two double positions and four strings sharing one pooled default; both
 * constructors set ComponentKind.Label, and one also attaches a parent.
 */
using System.Linq;

internal sealed class LabelStyle3 : ObjectNode
{
	internal double left;

	internal string text = StringPool.Lookup(-187856344);

	internal string prefix = StringPool.Lookup(-187856344);

	internal double top;

	internal string suffix = StringPool.Lookup(-187856344);

	internal string format = StringPool.Lookup(-187856344);

	internal LabelStyle3()
		: base(ComponentKind.Label)
	{
	}

	internal LabelStyle3(ComponentParent parent)
		: base(ComponentKind.Label, parent)
	{
	}
}
