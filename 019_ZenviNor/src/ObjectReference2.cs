/*
 * Serializable content holder that exposes a ShapeBuilder as its content and reports its metadata
 * kind as Type.
 */
using System;

[Serializable]
internal sealed class ObjectReference2 : ContentBase
{
  private ShapeBuilder type;

  public ObjectReference2(ShapeBuilder type) => this.type = type;

  public override object GetContent() => this.type;

  public override ValueKind8 GetMetadata() => ValueKind8.Type;
}
