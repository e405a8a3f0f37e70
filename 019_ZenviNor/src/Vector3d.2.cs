/*
 * Reads three doubles into X, Y and Z in order and returns the filled struct.
 */
using System.IO;

internal struct Vector3d
{
  public double X;
  public double Y;
  public double Z;

  public Vector3d ReadFrom(BinaryReader br)
  {
    this.X = br.ReadDouble();
    this.Y = br.ReadDouble();
    this.Z = br.ReadDouble();
    return this;
  }
}
