/*
 * Builds a comparison text item from a PDF artifact. It copies the artifact's text, rotation, page
 * index and opacity, plus its position and size truncated to whole numbers (an X of 12.7 becomes
 * 12.0). ReadFonts then takes the font name and size from the select-font operators in the
 * artifact's form, and adds each non-null resource font name to the tags.
 */
using System.Collections.Generic;
using DraneZo;

internal sealed class ArtifactTextItem : ComparisonOptionsBase {
 internal ArtifactTextItem(Artifact artifact, int pageIndex) {
  Title(artifact.Text);
  SetLayout(new Quad((double)(int)artifact.Position.X, (double)(int)artifact.Position.Y, (double)(int)artifact.Rectangle.Width, (double)(int)artifact.Rectangle.Height));
  Tolerance(artifact.Rotation);
  SetDepth(pageIndex);
  Threshold(artifact.Opacity);
  Renderer(new GalnoRas.Comparison.Pdf.Settings.ComparisonTextState());
  Tags(new List<string>());
  ReadFonts(artifact);
 }
 void ReadFonts(Artifact artifact) {
  // Indexes run from 1 through Count. Only the first font name and the first non-zero size found
  // are kept.
  for (int index = 1; index < artifact.Form.Contents.Count + 1; index++) {
   if (artifact.Form.Contents[index] is DraneZo.Operators.SelectFont) {
    if (Renderer().FontName == null) {
     Renderer().FontName = ((DraneZo.Operators.SelectFont)artifact.Form.Contents[index]).Name;
    }
    if (Renderer().FontSize == 0.0) {
     Renderer().FontSize = (float)((DraneZo.Operators.SelectFont)artifact.Form.Contents[index]).Size;
    }
   }
  }
  foreach (DraneZo.Text.Font font in artifact.Form.Resources.Fonts) {
   if (font != null) {
    Tags().Add(font.FontName);
   }
  }
 }
}
