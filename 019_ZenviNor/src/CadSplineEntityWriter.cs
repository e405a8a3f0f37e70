/*
 * Writes a spline entity as numbered attribute pairs through a CadFileWriter. WriteCommonFields
 * lets the base class write the shared entity fields first and then appends the spline's own data,
 * so the spline block always follows them. WriteSplineData keeps a fixed order: marker, optional
 * fields, flag, degree, counts, tolerances that are set, tangents, knot values, control points
 * with their weights, then fit points.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadSplineEntityWriter : EntityWriterBase2 {
    /// <summary>
    /// The cast expects every entity given to this writer to be a CadSpline; any other type throws
    /// InvalidCastException before any spline field is written.
    /// </summary>
    protected override void WriteCommonFields(CadEntityBase b, CadFileWriter c) {
        base.WriteCommonFields(b, c);
        WriteSplineData((CadSpline)b, c);
    }
    internal void WriteSplineData(CadSpline o, CadFileWriter a) {
        // The code-100 marker text is read from the resource table and opens the spline's own
        // attribute block.
        a.WriteAttribute(100, ResourceStrings2.GetString(-923318369));
        a.WriteOptionalAttribute(CadEntityAttribute.Cad062, o.OptionalColorNumber);
        a.WriteOptionalAttribute(CadEntityAttribute.Cad006, o.OptionalLineTypeName);
        a.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, o.NormalVector);
        a.WriteAttribute(CadEntityAttribute.Cad070, o.SplineFlag);
        a.WriteAttribute(CadEntityAttribute.Cad071, o.CurveDegree);
        a.WriteAttribute(CadEntityAttribute.Cad072, o.KnotsNumber);
        a.WriteAttribute(CadEntityAttribute.Cad073, o.ControlPointsNumber);
        // -32768 marks an unset fit-point count, and the code-74 attribute is then left out rather
        // than written with that value.
        if (o.FitPointsNumber != -32768) {
            a.WriteAttribute(CadEntityAttribute.Cad074, o.FitPointsNumber);
        }
        // NaN marks an unset tolerance, so each of the three tolerances is written only when it
        // holds a number.
        if (!double.IsNaN(o.KnotTolerance)) {
            a.WriteAttribute(CadEntityAttribute.Cad042, o.KnotTolerance, false);
        }
        if (!double.IsNaN(o.ControlPointTolerance)) {
            a.WriteAttribute(CadEntityAttribute.Cad043, o.ControlPointTolerance, false);
        }
        if (!double.IsNaN(o.FitTolerance)) {
            a.WriteAttribute(CadEntityAttribute.Cad044, o.FitTolerance, false);
        }
        a.WriteOptionalAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, o.StartTangent);
        a.WriteOptionalAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, o.EndTangent);
        foreach (double kvm in o.KnotValues) {
            a.WriteAttribute(CadEntityAttribute.Cad040, kvm, false);
        }
        // Each control point is followed by the weight at the same index when the weight list
        // reaches that far; with 4 points and 2 weights the output is point 0, weight 0, point 1,
        // weight 1, point 2, point 3.
        for (int i = 0; i < o.ControlPoints.Count; i++) {
            a.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, o.ControlPoints[i]);
            if (o.KnotWeight.Count > i) {
                a.WriteAttribute(CadEntityAttribute.Cad041, o.KnotWeight[i], false);
            }
        }
        foreach (Cad3DPoint fp in o.FitPoints) {
            a.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, fp);
        }
    }
}
