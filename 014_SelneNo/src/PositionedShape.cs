/*
 * A CAD value holding start and end points as homogeneous vectors, plus an angle, a closed flag
 * and a point list. Load fills the points and angle from the float list, and Write shifts the
 * start point by the insert's position. Equality combines the base check with both points.
 */
using System.Collections.Generic;

[Label]
internal sealed class PositionedShape : CadValueBase {
	
	private Vector4 startPoint;
	
	private Vector4 endPoint;
	
	private double angle;
	
	private bool isClosed;
	
	private List<Point3D> points = new List<Point3D>();
	
	public PositionedShape() : 
			base() {
	}
	
	public Vector4 GetStartPoint() {
		return this.startPoint;
	}
	
	public void SetStartPoint(Vector4 value) {
		this.startPoint = value;
	}
	
	public Vector4 GetEndPoint() {
		return this.endPoint;
	}
	
	public void SetEndPoint(Vector4 value) {
		this.endPoint = value;
	}
	
	public double GetAngle() {
		return this.angle;
	}
	
	public void SetAngle(double value) {
		this.angle = value;
	}
	
	public override string GetTypeKey() {
		return StringTable.GetString(1522679164);
	}
	
	public bool GetIsClosed() {
		return this.isClosed;
	}
	
	public void SetIsClosed(bool value) {
		this.isClosed = value;
	}
	
	public List<Point3D> GetPoints() {
		return this.points;
	}
	
	public void SetPoints(List<Point3D> value) {
		this.points = value;
	}
	
	public override void Load(string name, List<int> integers, List<float> floats, List<string> strings) {
		base.Load(name, integers, floats, strings);
		// The float list needs at least six entries. Both points get w = 1.
		this.startPoint = new Vector4(floats[0], floats[1], floats[2], 1d);
		this.endPoint = new Vector4(floats[3], floats[4], floats[5], 1d);
		// The angle is read from index 7 only when eight or more floats exist, so a seven-entry
		// list leaves it unchanged.
		if ((floats.Count > 7)) {
			this.angle = floats[7];
		}
	}
	
	public override void Write(InsertEntity insert) {
		base.Write(insert);
		// Only the start point moves. Each of its three components gains the matching
		// insert-position component, cast to float, and the end point stays as loaded.
		this.startPoint.afau((this.startPoint.afat() + ((float)(insert.GetPosition().cdav()))));
		this.startPoint.afaw((this.startPoint.afav() + ((float)(insert.GetPosition().cdax()))));
		this.startPoint.afay((this.startPoint.afax() + ((float)(insert.GetPosition().cdom()))));
	}
	
	protected override string FormatValue(object value) {
		// A Direction2 formats to a fixed string only when it is Forward, and to empty text
		// otherwise. Other values go to the base formatter.
		if ((value is Direction2)) {
			if (((Direction2)(value)) != Direction2.Forward) {
				return string.Empty;
			}
			return StringTable.GetString(1523047406);
		}
		return base.FormatValue(value);
	}
	
	public override bool Equals(object obj) {
		if ((base.Equals(obj) == false)) {
			return false;
		}
		PositionedShape other = (obj as PositionedShape);
		if ((other == null)) {
			return false;
		}
		return ((this.startPoint == other.startPoint) 
					&& (this.endPoint == other.endPoint));
	}
	
	public override int GetHashCode() {
		// Hashing uses only the base state. This agrees with Equals, because equal objects must
		// first be equal by base.
		return base.GetHashCode();
	}
}
