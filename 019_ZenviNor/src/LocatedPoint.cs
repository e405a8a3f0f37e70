/// <summary>
/// Value-type pairing a Vector3D2 position with separate X and Y doubles; copies on assignment.
/// </summary>
internal struct LocatedPoint{public Vector3D2 Position;public double X;public double Y;}
