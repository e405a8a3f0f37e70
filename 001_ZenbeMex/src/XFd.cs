/*
 * Gathers items of type v into a List<v> stored in state.d.m: wFViFv creates the list, first
 * calling qFI.pr when T cannot hold a List<v>, and wFViFd then appends each item to it.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;

internal sealed class XFd<T, v> : zFV<T, v> where T : IEnumerable<v>
{
	public XFd()
	{
	}

	[SpecialName]
	internal override bool QFViFX()
	{
		return false;
	}

	protected override void wFViFv(ref DFI reader, [HFG] ref jFV state, GFN options)
	{
		if (!acceptsList)
		{
			qFI.pr(QFViFY(), ref reader, ref state);
		}
		state.d.m = new List<v>();
	}

	protected override void wFViFd(in v item, ref jFV state)
	{
		((List<v>)state.d.m).Add(item);
	}

	/// <summary>
	/// Worked out once per instance; for example it is true when T is IEnumerable&lt;v&gt; and
	/// false when T is v[].
	/// </summary>
	private readonly bool acceptsList = typeof(T).IsAssignableFrom(typeof(List<v>));
}
