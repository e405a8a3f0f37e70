/*
 * Renders a visited geometry tree into a binary CGM metafile written to a stream. Write emits the
 * header and lets the visitor drive the Add2, Add3, SetTarget and Remove3 callbacks. It then
 * passes the collected polylines to dgww, ends the metafile and writes it out. Each point sequence
 * has its Z negated, is kept in the current figure, and is flattened by subtracting Z from X and
 * Y.
 */
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Classes;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;

#nullable disable

internal sealed class CgmWriter2 : VisualNode
{
  private CgmWriter writer;
  private List<CgmPoint[]> polylines = new List<CgmPoint[]>();
  private List<Vector3D2[]> figures;
  private List<Vector3D2> currentFigure;
  private CgmOptions options;
  private Stream stream;
  private Vector2 center;

  /// <summary>
  /// Throws for a null stream or image, or when the options are not CgmOptions. The metafile is
  /// named after the source path without its extension.
  /// </summary>
  internal CgmWriter2(Stream stream, ImageOptionsBase imageOptions, ZenviNor.Image imageData)
  {
    if (stream == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923277201));
    if (imageData == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923277196));
    this.writer = new CgmWriter(CgmFileFormat.Binary, Path.GetFileNameWithoutExtension(imageData.SourceImagePath), 1);
    this.stream = stream;
    this.options = imageOptions as CgmOptions;
    this.center = new Vector2((float) (imageData.Height / 2), (float) (imageData.Width / 2));
    if (this.options == null)
      throw new ArgumentException(ResourceStrings2.GetString(-923277191));
  }

  public void Write(NodeBase5 visitor)
  {
    this.WriteHeader();
    visitor.Visit(this);
    // Skipped when nothing was collected, so an empty drawing gets no polyline element.
    if (this.polylines.Count > 0)
      this.writer.dgww(this.polylines);
    this.writer.AddEndMetafile();
    this.WriteOutput();
  }

  private void WriteOutput()
  {
    this.writer.WriteTo(this.stream);
  }

  private void WriteHeader()
  {
    this.writer.AddMetafileDescription(ResourceStrings2.GetString(-923277278));
    this.writer.AddElementList(ResourceStrings2.GetString(-923285586));
    this.writer.AddFontList(new string[2]
    {
      ResourceStrings2.GetString(-923316577),
      ResourceStrings2.GetString(-923277306)
    });
    this.writer.AddCharacterSets(new KeyValuePair<ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type, string>[4]
    {
      new KeyValuePair<ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type, string>(ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type._94_CHAR_G_SET, ResourceStrings2.GetString(-923277291)),
      new KeyValuePair<ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type, string>(ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type._96_CHAR_G_SET, ResourceStrings2.GetString(-923306869)),
      new KeyValuePair<ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type, string>(ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type.COMPLETE_CODE, ResourceStrings2.GetString(-923331013)),
      new KeyValuePair<ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type, string>(ZenviNor.FileFormats.Cgm.Commands.CharacterSetList.Type.COMPLETE_CODE, ResourceStrings2.GetString(-923300909))
    });
    this.writer.AddVdcType(ZenviNor.FileFormats.Cgm.Commands.VdcType.Type.Real);
  }

  public override void Add3(PathGeometry3 figure) => this.currentFigure = new List<Vector3D2>();

  public override void Remove3(PathGeometry3 figure)
  {
    if (this.currentFigure == null)
      return;
    // A figure with no points, or one started before Add2 created the list, is dropped.
    // currentFigure is cleared either way.
    if (this.currentFigure.Count > 0 && this.figures != null)
    {
      // A closed path gets its first point repeated at the end, unless that point already equals
      // the last one. Example: A, B, C on a closed path becomes A, B, C, A.
      if (figure.IsClosed() && !this.currentFigure[0].Equals((object) this.currentFigure[this.currentFigure.Count - 1]))
        this.currentFigure.Add(this.currentFigure[0]);
      this.figures.Add(this.currentFigure.ToArray());
    }
    this.currentFigure = null;
  }

  public override void SetTarget(PointSequence3 sequence)
  {
    // Sequences outside a figure, and empty ones, are ignored.
    if (this.currentFigure == null || sequence.GetPoints().Count <= 0)
      return;
    Vector3D2[] array = new Vector3D2[sequence.GetPoints().Count];
    for (int index = 0; index < sequence.GetPoints().Count; ++index)
    {
      array[index] = PointExtensions2.Clone(sequence.GetPoints()[index]);
      array[index].SetZ(-array[index].GetZ());
    }
    this.currentFigure.AddRange((IEnumerable<Vector3D2>) array);
    // The polyline is recorded even when figures is null, because the polyline list exists from
    // construction.
    this.AddPolyline(array);
  }

  private void AddPolyline(Vector3D2[] points)
  {
    List<CgmPoint> cgmPointList = new List<CgmPoint>();
    foreach (Vector3D2 point in points)
      cgmPointList.Add(new CgmPoint(point.GetX() - point.GetZ(), point.GetY() - point.GetZ()));
    this.polylines.Add(cgmPointList.ToArray());
  }

  /// <summary>
  /// Starts a fresh figure list and discards any earlier figures.
  /// </summary>
  public override void Add2(ShapeGroup group) => this.figures = new List<Vector3D2[]>();
}
