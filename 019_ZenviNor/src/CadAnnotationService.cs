/*
 * Stores leader-style annotations in a DXF drawing as ordinary text and line entities, and
 * rebuilds them later from extended data (xdata) attached to those entities. AddAnnotation creates
 * one multi-line text and two lines (insertion→middle, middle→end) and gives each the same xdata
 * record: the annotation id, optionally the target's handle and point, then text size, colour,
 * three points and the text. GetAnnotations and RefreshAnnotations read that record back in
 * exactly the order AttachXdata writes it, so both sides must change together. Init must run
 * first, because every other method goes through the image field, which stays null if the image
 * passed in is not a DxfImage.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.Annotations;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;
using Annotation = ZenviNor.Annotations.AnnotationEntity;
using CadEntity = ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase;
internal sealed class CadAnnotationService :
  IAnnotationService
{
  private DxfImage image;

  void IAnnotationService.Init(Image image)
  {
    this.image = image as DxfImage;
  }

  /// <summary>
  /// Each created entity carries the full record, so any one of them can rebuild the whole
  /// annotation; when annotation.Entity is null, the target fields are left out of the record.
  /// </summary>
  public void AddAnnotation(Annotation annotation)
  {
    foreach (CadMText text in this.CreateTexts(annotation))
      this.AddTaggedEntity(text, annotation.Entity, annotation);
    this.AddTaggedEntity(this.CreateFirstLine(annotation), annotation.Entity, annotation);
    this.AddTaggedEntity(this.CreateSecondLine(annotation), annotation.Entity, annotation);
  }

  public Annotation[] GetAnnotations()
  {
    ICollection<CadEntity> entities = this.image.fnkw;
    List<Annotation> annotationList = new List<Annotation>();
    foreach (CadEntity cadEntity in entities)
    {
      // Entities that have no xdata container, or no record under the annotation name, give null
      // and are skipped.
      CadXdata data = CadAnnotationService.GetAnnotationXdata(cadEntity);
      if (data != null)
      {
        Queue<CadCodeValue> dataList = new Queue<CadCodeValue>(data.DataList);
        // The id is always the first value; a 1005 code right after it marks that a target handle
        // and the target's saved point follow.
        Annotation annotation = new Annotation(new Guid(dataList.Dequeue().Value));
        if (dataList.Peek().Code == 1005)
        {
          // The target is looked up by handle among the same entities; it stays null if no handle
          // matches or the match is not IAnnotateable, and the saved target point becomes the
          // secondary point.
          annotation.Entity = this.FindAnnotateable(entities, dataList.Dequeue().Value);
          annotation.SetSecondaryPoint(CadAnnotationService.ReadPoint(dataList));
        }
        // Text size and colour were both written with code 1040 and are parsed back as integers,
        // colour as an ARGB value.
        annotation.TextSize = dataList.Dequeue().GetIntValue();
        annotation.Color = Color.FromArgb(dataList.Dequeue().GetIntValue());
        annotation.InsertionPoint = CadAnnotationService.ReadPoint(dataList);
        annotation.SetMiddlePoint(CadAnnotationService.ReadPoint(dataList));
        annotation.EndPoint = CadAnnotationService.ReadPoint(dataList);
        annotation.Text = dataList.Dequeue().GetStringValue();
        // The text and both lines carry the same record, so each id turns up three times;
        // AddUnique keeps only the first.
        this.AddUnique(annotation, annotationList);
      }
    }
    return annotationList.ToArray();
  }

  /// <summary>
  /// Makes annotation entities follow their targets: the point saved when the target was attached
  /// is compared with the target's current DefaultPoint, and the difference is applied as an
  /// offset.
  /// </summary>
  public void RefreshAnnotations()
  {
    CadEntityList2 entities = this.image.fnkw;
    foreach (CadEntity entity in entities)
    {
      CadXdata data = CadAnnotationService.GetAnnotationXdata(entity);
      if (data == null)
        continue;
      Queue<CadCodeValue> dataList = new Queue<CadCodeValue>(data.DataList);
      // Skips the id value.
      dataList.Dequeue();
      if (dataList.Peek().Code == 1005)
      {
        IAnnotateable iannotateable = this.FindAnnotateable(entities, dataList.Dequeue().Value);
        // Annotations whose target handle no longer resolves are left where they are.
        if (iannotateable == null)
          continue;
        Point3D point3D1 = CadAnnotationService.ReadPoint(dataList);
        // For example, saved (2,3,0) with the target now at (7,3,0) gives an offset of (5,0,0).
        Point3D point3D2 = iannotateable.DefaultPoint - point3D1;
        if (!(point3D2 == Point3D.Zero))
        {
          // Lines and texts are shifted in place by the target's offset; for offset (5,0,0)
          // each coordinate moves by (5,0,0).
          if (!CadAnnotationService.TryMoveLine(entity, point3D2))
            CadAnnotationService.MoveText(entity, point3D2);
          // Indices 2–4 hold the target point (after the id at 0 and the handle at 1); overwriting
          // them makes the next refresh compute a zero offset, so the shift is not applied twice.
          // Each entity of an annotation holds its own copy and is updated as it is visited.
          data.DataList[2] = new CadCodeValue(1010, iannotateable.DefaultPoint.X.ToString());
          data.DataList[3] = new CadCodeValue(1020, iannotateable.DefaultPoint.Y.ToString());
          data.DataList[4] = new CadCodeValue(1030, iannotateable.DefaultPoint.Z.ToString());
        }
      }
    }
  }

  /// <summary>
  /// Removes every entity, text or line, whose xdata id matches. Matches are collected first and
  /// removed in a second pass because the list is being enumerated.
  /// </summary>
  public void DeleteAnnotation(Annotation annotation)
  {
    List<CadEntity> cadEntityList1 = new List<CadEntity>(this.image.fnkw);
    List<CadEntity> cadEntityList2 = new List<CadEntity>();
    foreach (CadEntity entity in cadEntityList1)
    {
      CadXdata xdata = CadAnnotationService.GetAnnotationXdata(entity);
      if (xdata != null && annotation.Id == new Guid(xdata.DataList[0].Value))
        cadEntityList2.Add(entity);
    }
    foreach (CadEntity cadEntity in cadEntityList2)
      cadEntityList1.Remove(cadEntity);
    // The image gets a new entity collection instead of being edited in place.
    this.image.fnkw = new CadEntityList2(cadEntityList1);
  }

  /// <summary>
  /// Linear search that returns the first entity with a matching handle.
  /// </summary>
  private IAnnotateable FindAnnotateable(IEnumerable<CadEntity> entities, string handle)
  {
    foreach (CadEntity entity in entities)
    {
      if (entity.ObjectHandle == handle)
        return entity as IAnnotateable;
    }
    return (IAnnotateable) null;
  }

  /// <summary>
  /// Linear check by Id, which keeps the annotations in order of first appearance.
  /// </summary>
  private void AddUnique(Annotation annotation, List<Annotation> annotations)
  {
    foreach (Annotation existing in annotations)
    {
      if (existing.Id == annotation.Id)
        return;
    }
    annotations.Add(annotation);
  }

  /// <summary>
  /// Xdata is attached before the entity is added to the image.
  /// </summary>
  private void AddTaggedEntity(CadEntity entity, IAnnotateable target, Annotation annotation)
  {
    this.AttachXdata(entity, target, annotation);
    this.image.AddEntity(entity);
  }

  private void AttachXdata(CadEntity entity, IAnnotateable target, Annotation annotation)
  {
    CadXdata cadXdata = new CadXdata();
    // GetAnnotationXdata looks up this same record name, which is how entities are recognised as
    // parts of an annotation.
    cadXdata.Name = ResourceStrings2.GetString(-923332221);
    cadXdata.DataList.Add(new CadCodeValue(1000, annotation.Id.ToString()));
    // Without a target, the 1005 handle and target point are left out; readers detect this by
    // peeking for 1005 after the id.
    if (target != null)
    {
      cadXdata.DataList.Add(new CadCodeValue(1005, target.Id));
      cadXdata.DataList.Add(new CadCodeValue(1010, target.DefaultPoint.X.ToString()));
      cadXdata.DataList.Add(new CadCodeValue(1020, target.DefaultPoint.Y.ToString()));
      cadXdata.DataList.Add(new CadCodeValue(1030, target.DefaultPoint.Z.ToString()));
    }
    cadXdata.DataList.Add(new CadCodeValue(1040, annotation.TextSize.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1040, annotation.Color.ToArgb().ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1010, annotation.InsertionPoint.X.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1020, annotation.InsertionPoint.Y.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1030, annotation.InsertionPoint.Z.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1010, annotation.GetMiddlePoint().X.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1020, annotation.GetMiddlePoint().Y.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1030, annotation.GetMiddlePoint().Z.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1010, annotation.EndPoint.X.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1020, annotation.EndPoint.Y.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1030, annotation.EndPoint.Z.ToString()));
    cadXdata.DataList.Add(new CadCodeValue(1000, annotation.Text));
    entity.XdataContainer.Xdatas.Add(cadXdata);
  }

  /// <summary>
  /// Shares the middle point with CreateSecondLine, so the two lines join there.
  /// </summary>
  private CadLine CreateFirstLine(Annotation annotation)
  {
    Cad3DPoint first = new Cad3DPoint(annotation.InsertionPoint.X, annotation.InsertionPoint.Y, annotation.InsertionPoint.Z);
    Cad3DPoint second = new Cad3DPoint(annotation.GetMiddlePoint().X, annotation.GetMiddlePoint().Y, annotation.GetMiddlePoint().Z);
    return this.CreateLine(first, second);
  }

  private CadLine CreateSecondLine(Annotation annotation)
  {
    Cad3DPoint first = new Cad3DPoint(annotation.GetMiddlePoint().X, annotation.GetMiddlePoint().Y, annotation.GetMiddlePoint().Z);
    Cad3DPoint second = new Cad3DPoint(annotation.EndPoint.X, annotation.EndPoint.Y, annotation.EndPoint.Z);
    return this.CreateLine(first, second);
  }

  private CadLine CreateLine(Cad3DPoint first, Cad3DPoint second)
  {
    // Both lines and the text go on the same layer, named from a resource string.
    CadLine cadLine = new CadLine() { LayerName = ResourceStrings2.GetString(-923332216) };
    cadLine.FirstPoint = first;
    cadLine.SecondPoint = second;
    return cadLine;
  }

  private List<CadMText> CreateTexts(Annotation annotation)
  {
    List<CadMText> cadMtextList = new List<CadMText>();
    // Text sits above the leader's horizontal part. For middle (10,5,0), end (4,5,0) and TextSize
    // 6: x = min(10,4) + 6/3 = 6, y = 5 + 7.2 = 12.2, z = 0.
    double x = Math.Min(annotation.GetMiddlePoint().X, annotation.EndPoint.X) + annotation.TextSize / 3;
    double y = annotation.GetMiddlePoint().Y + annotation.TextSize * 1.2;
    double z = annotation.GetMiddlePoint().Z;
    CadMText cadMtext = new CadMText() { LayerName = ResourceStrings2.GetString(-923332216) };
    cadMtext.InsertionPoint = new Cad3DPoint(x, y, z);
    cadMtext.Text = annotation.Text;
    cadMtext.InitialTextHeight = annotation.TextSize;
    cadMtextList.Add(cadMtext);
    return cadMtextList;
  }

  private static CadXdata GetAnnotationXdata(CadEntity entity)
  {
    CadXdataContainer xdataContainer = entity.XdataContainer;
    // Returns null when the entity has no xdata container at all.
    return xdataContainer == null ? (CadXdata) null : xdataContainer.GetData(ResourceStrings2.GetString(-923332221));
  }

  /// <summary>
  /// Takes three values in X, Y, Z order, matching the 1010/1020/1030 writes.
  /// </summary>
  private static Point3D ReadPoint(Queue<CadCodeValue> values)
  {
    double x = values.Dequeue().GetDoubleValue();
    double y = values.Dequeue().GetDoubleValue();
    return new Point3D(x, y, values.Dequeue().GetDoubleValue());
  }

  /// <summary>
  /// Any entity that is not a CadMText is ignored.
  /// </summary>
  private static void MoveText(CadEntity entity, Point3D offset)
  {
    CadMText cadMtext = entity as CadMText;
    if (cadMtext != null)
    {
      cadMtext.InsertionPoint.X += offset.X;
      cadMtext.InsertionPoint.Y += offset.Y;
      cadMtext.InsertionPoint.Z += offset.Z;
    }
  }

  /// <summary>
  /// Returns false for anything that is not a line, so the caller falls back to MoveText.
  /// </summary>
  private static bool TryMoveLine(CadEntity entity, Point3D offset)
  {
    CadLine cadLine = entity as CadLine;
    if (cadLine != null)
    {
      cadLine.FirstPoint.X += offset.X;
      cadLine.FirstPoint.Y += offset.Y;
      cadLine.FirstPoint.Z += offset.Z;
      cadLine.SecondPoint.X += offset.X;
      cadLine.SecondPoint.Y += offset.Y;
      cadLine.SecondPoint.Z += offset.Z;
      return true;
    }
    return false;
  }
}
