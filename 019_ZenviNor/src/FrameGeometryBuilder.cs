/*
 * Builds one profile outline by reading eleven measures and adding straight and arc pieces in
 * order, where each piece's start values repeat the previous piece's end values. Two closing lines
 * are added last, and everything goes into one ItemCollections.
 */
using System.Collections.Generic;

internal sealed class FrameGeometryBuilder : CurveBuilderBase
{
    public override ItemCollections Visit(IProfileDefinition profile)
    {
        IIfcMeasures measures = (IIfcMeasures)profile;
        List<IRelatedItems> list = new List<IRelatedItems>();
        double length = measures.GetLength();
        double width = measures.GetWidth();
        double height = measures.GetHeight();
        double depth = measures.GetDepth();
        double area = measures.GetArea();
        double volume = measures.GetVolume();
        double mass = measures.GetMass();
        double thickness = measures.GetThickness();
        double temperature = measures.GetTemperature();
        double pressure = measures.GetPressure();
        double force = measures.GetForce();
        // Setting radius = (area - volume) / 2 makes length - volume - radius equal to length -
        // area + radius, so the two radius arcs meet the straight piece between them at the same
        // height. For example, area 40 and volume 30 give radius 5, and both expressions equal
        // length - 35.
        double radius = (area - volume) / 2.0;
        list.AddRange(this.BuildArcUp(measures, 0.0, 0.0, 0.0, temperature - height, width));
        list.AddRange(this.BuildArcRight(measures, height, temperature - height, height, 90.0, 180.0, width));
        list.AddRange(this.BuildArcUp(measures, height, temperature, (width - thickness) / 2.0, force, width));
        list.AddRange(this.BuildArcUp(measures, (width - thickness) / 2.0, force, (width - mass) / 2.0, pressure, width));
        list.AddRange(this.BuildArcUp(measures, (width - mass) / 2.0, pressure, (width - mass) / 2.0, length - area, width));
        list.AddRange(this.BuildArcRight(measures, (width - mass) / 2.0 - radius, length - area, radius, 0.0, 90.0, width));
        list.AddRange(this.BuildArcUp(measures, (width - mass) / 2.0 - radius, length - area + radius, (width - depth) / 2.0 + radius, length - area + radius, width));
        list.AddRange(this.BuildArcRight(measures, (width - depth) / 2.0 + radius, length - volume, radius, 180.0, 270.0, width));
        list.AddRange(this.BuildArcUp(measures, (width - depth) / 2.0, length - volume, (width - depth) / 2.0, length - height, width));
        list.AddRange(this.BuildArcRight(measures, (width - depth) / 2.0 + height, length - height, height, 90.0, 180.0, width));
        // The first line's x values are symmetric about width / 2 at height length, and the second
        // line spans 0 to width at 0. The arc builders return ranges, while CreateLine returns a
        // single item.
        list.Add(this.CreateLine(measures, (width - depth) / 2.0 + height, length, (width + depth) / 2.0 - height, length));
        list.Add(this.CreateLine(measures, 0.0, 0.0, width, 0.0));
        return new ItemCollections(list);
    }
}
