/*
 * Writes a multiline entity as a sequence of code/value pairs. The order is: the shared entity
 * fields, a subclass marker, style, scale, flags and counts, the start point and the optional
 * extrusion. After that comes one group per vector block, holding its Vertex, SegmentDirection and
 * MilterVector followed by its element and area parameter lists.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;


internal sealed class CadMultiLineHandler : EntityWriterBase2
{
  protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
  {
    // The cast runs before anything is written, so an entity of another type fails with
    // InvalidCastException before the base fields reach the writer.
    CadMultiLine cadMultiLine = (CadMultiLine) entity;
    base.WriteCommonFields(entity, writer);
    writer.WriteAttribute(100, ResourceStrings2.GetString(-923318560));
    writer.WriteAttribute(CadEntityAttribute.Cad002, cadMultiLine.StyleName);
    writer.WriteAttribute(CadEntityAttribute.Cad340, cadMultiLine.StyleHandle);
    writer.WriteAttribute(CadEntityAttribute.Cad040, cadMultiLine.Scale, false);
    writer.WriteAttribute(CadEntityAttribute.Cad070, cadMultiLine.Justification);
    writer.WriteAttribute(CadEntityAttribute.Cad071, cadMultiLine.Flags);
    writer.WriteAttribute(CadEntityAttribute.Cad072, cadMultiLine.NumberOfVertices);
    writer.WriteAttribute(CadEntityAttribute.Cad073, cadMultiLine.NumberOfStyleElements);
    writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadMultiLine.StartPoint);
    writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadMultiLine.ExtrusionDirection);
    foreach (ZenviNor.FileFormats.Cad.CadObjects.CadMultiLineVectorBlock vectorBlock in cadMultiLine.VectorBlocks)
    {
      writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, vectorBlock.Vertex);
      writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, vectorBlock.SegmentDirection);
      writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, vectorBlock.MilterVector);
      // ElementParameters and AreaParameters are flat lists shared by all elements, and each
      // running offset marks where the current element's slice begins. With counts 2 and 3,
      // element 0 writes entries 0–1 and element 1 writes entries 2–4.
      int elementOffset = 0;
      int areaOffset = 0;
      // The loop length comes from ElementParametersCount, so AreaParametersCount needs at least
      // as many entries.
      for (int index = 0; index < vectorBlock.ElementParametersCount.Count; ++index)
      {
        // Each count is written before its values, so a reader knows how many Cad041 or Cad042
        // values follow.
        writer.WriteAttribute(CadEntityAttribute.Cad074, vectorBlock.ElementParametersCount[index]);
        for (int parameter = 0; parameter < vectorBlock.ElementParametersCount[index]; ++parameter)
          writer.WriteAttribute(CadEntityAttribute.Cad041, vectorBlock.ElementParameters[parameter + elementOffset], false);
        elementOffset += vectorBlock.ElementParametersCount[index];
        writer.WriteAttribute(CadEntityAttribute.Cad075, vectorBlock.AreaParametersCount[index]);
        for (int parameter = 0; parameter < vectorBlock.AreaParametersCount[index]; ++parameter)
          writer.WriteAttribute(CadEntityAttribute.Cad042, vectorBlock.AreaParameters[parameter + areaOffset], false);
        areaOffset += vectorBlock.AreaParametersCount[index];
      }
    }
  }
}
