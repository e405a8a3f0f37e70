/*
 * Matches a scoped configuration when its computed display value, read through bozv, is one of the
 * displays given to the constructor; with none given it never matches.
 */
using System.Collections.Generic;

using Aspose.Css;
using Aspose.Css.Model.Type;

internal sealed class DisplayFilter : ComponentBase {
	readonly List<Display> displays;

	public DisplayFilter(params Display[] values) {
		displays = new List<Display>(values);
	}

	public override bool Matches(IScopedConfig config) {
		var style = ComputedStyle.Create(config);
		return displays.Contains(style.Display().bozv());
	}
}
