/*
 * Turns the colour of a STEP styled item into a fill style recorded against the item it styles.
 * Only the first style assignment is examined, and only the first entry at each level below it. A
 * curve style gives its curve colour directly. Otherwise the colour is reached through the surface
 * style usage, side style, fill area and coloured fill. If any link along the way is absent,
 * processing ends and nothing is recorded.
 */
using ZenviNor.FileFormats.Stp.Helpers;
using ZenviNor.FileFormats.Stp.Items;
using System.Collections.Generic;

internal sealed class StepStyleApplier : ItemHandler2 {
	internal override List<StepItemType> GetSupportedItemTypes() {
		return new List<StepItemType> { StepItemType.StyledItem };
	}

	internal override void ProcessItem(StepRepresentationItem item) {
		StepStyledItem styledItem = item as StepStyledItem;
		if (styledItem == null)
			return;
		if (styledItem.Item == null)
			return;
		if (styledItem.Styles.Count <= 0)
			return;
		StepPresentationStyleAssignment assignment = styledItem.Styles[0];
		if (assignment == null)
			return;
		// A null first style ends processing, even if other styles follow it.
		if (assignment.Styles.Count > 0 && assignment.Styles[0] == null)
			return;
		bool hasStyles = assignment.Styles.Count > 0;
		StepCurveStyle curveStyle = hasStyles ? assignment.Styles[0] as StepCurveStyle : null;
		StepColour colour = curveStyle != null ? curveStyle.CurveColour : null;
		if (curveStyle == null) {
			bool hasSurfaceStyles = assignment.Styles.Count > 0;
			StepSurfaceStyleUsage surfaceUsage = hasSurfaceStyles ? assignment.Styles[0] as StepSurfaceStyleUsage : null;
			if (surfaceUsage == null)
				return;
			StepSurfaceSideStyle sideStyle = surfaceUsage.Style;
			if (sideStyle == null)
				return;
			bool hasElements = sideStyle.StyleElements.Count > 0;
			StepSurfaceStyleFillArea fillAreaElement = hasElements ? sideStyle.StyleElements[0] as StepSurfaceStyleFillArea : null;
			if (fillAreaElement == null)
				return;
			StepFillAreaStyle fillAreaStyle = fillAreaElement.FillArea;
			if (fillAreaStyle == null)
				return;
			bool hasFillStyles = fillAreaStyle.FillStyles.Count > 0;
			StepFillAreaStyleColour colouredFill = hasFillStyles ? fillAreaStyle.FillStyles[0] as StepFillAreaStyleColour : null;
			if (colouredFill == null)
				return;
			colour = colouredFill.Colour;
		}

		float blue;
		float green;
		float red;
		// RGB components are passed on without scaling, while predefined colour names are looked
		// up and converted from channels in the range 0 to 255.
		StepColourRGB stepColourRGB = colour as StepColourRGB;
		if (stepColourRGB != null) {
			red = (float)stepColourRGB.Red;
			green = (float)stepColourRGB.Green;
			blue = (float)stepColourRGB.Blue;
		}
		else {
			StepDraughtingPreDefinedColour stepDraughtingPreDefinedColour = colour as StepDraughtingPreDefinedColour;
			int rgb;
			if (stepDraughtingPreDefinedColour == null || !ColorNameTable.TryGetColor(stepDraughtingPreDefinedColour.Name, out rgb))
				return;
			ArgbColor3 namedColour = new ArgbColor3(rgb);
			// Dividing by 255 maps each channel to the range 0 to 1; for example, 255 gives 1.0
			// and 51 gives 0.2.
			red = namedColour.Red2() / 255f;
			green = namedColour.Green2() / 255f;
			blue = namedColour.Blue2() / 255f;
		}

		// The first style recorded for an item wins. This check also keeps Dictionary.Add from
		// throwing when the same item is styled a second time.
		if (Context.Styles.ContainsKey(styledItem.Item))
			return;
		Dictionary<StepRepresentationItem, StepStyle> styles = Context.Styles;
		StepRepresentationItem target = styledItem.Item;
		StepStyle stepStyle = new StepStyle();
		// Alpha is fixed at 1.
		stepStyle.SetFillData(new ColorRgba(red, green, blue, 1f));
		styles.Add(target, stepStyle);
	}
}
