/*
 * Describes a light at infinite distance by an angle and an elevation in degrees, turning them at
 * construction into a unit direction vector that the other members hand out. SampleRow fills every
 * row with that same vector whatever position or normals are passed, in line with IsConstant
 * reporting true.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class DistantLight : ColorSetBase
{
    /// <summary>
    /// Pi divided by 180; turns the stored degrees into radians for the trigonometric calls.
    /// </summary>
    private const double DEG_TO_RAD = 0.017453292519943295;

    [JsonProperty] private float lightAngle;
    [JsonProperty] private float lightElevation;
    [JsonProperty] private float lightX;
    [JsonProperty] private float lightY;
    [JsonProperty] private float lightZ;

    public DistantLight(float angle, float elevation, Color color) : base(color)
    {
        lightAngle = angle;
        lightElevation = elevation;
        // Angle turns in the XY plane and elevation lifts toward Z, so the vector has length 1;
        // angle 90 with elevation 0 gives roughly (0, 1, 0), and elevation 90 gives roughly (0, 0,
        // 1) for any angle.
        lightX = (float) Math.Cos(DEG_TO_RAD * angle)*(float) Math.Cos(DEG_TO_RAD * elevation);
        lightY = (float) Math.Sin(DEG_TO_RAD * angle)*(float) Math.Cos(DEG_TO_RAD * elevation);
        lightZ = (float) Math.Sin(DEG_TO_RAD * elevation);
    }

    public override bool IsConstant => true;

    public float GetLightAngle()
    {
        return lightAngle;
    }

    public float GetLightElevation()
    {
        return lightElevation;
    }

    /// <summary>
    /// The x, y and z arguments are not read; destination must hold at least three elements.
    /// </summary>
    public void CopyLightPosition(float x, float y, float z, float[] destination)
    {
        destination[0] = this.lightX;
        destination[1] = lightY;
        destination[2] = lightZ;
    }

    public override float[][] SampleRow(float x, float y, float z, int count, float[][] normals, float[][] result)
    {
        float[][] components = result;

        // Without a buffer, every row refers to one shared three-element array, so writing into
        // one row changes them all; a supplied buffer is filled row by row and needs count rows of
        // at least three elements.
        if (components == null)
        {
            components = new float[count][];
            float[] componentVector = {this.lightX, lightY, this.lightZ};
            for (int i = 0; i < count; i++) 
                components[i] = componentVector;
        }
        else
        {
            float red = this.lightX;
            float green = lightY;
            float blue = this.lightZ;
            for (int index = 0; index < count; index++) 
            {
                components[index][0] = red;
                components[index][1] = green;
                components[index][2] = blue;
            }
        }

        return components;
    }
}
