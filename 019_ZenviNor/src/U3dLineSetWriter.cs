/*
 * Reads and writes a U3D line-set generator block. WriteCore parses it from an ArithmeticBitReader
 * into the scene's authorLineSets entry for this Id, registers a U3dAuthorLineSet in
 * Scene.BaseData and collects the trailing RecordData entries. BuildCore writes the same layout to
 * a RangeEncoder, first recomputing the inverse quantization factors through CalcQuantDistance,
 * which also stores distances on the scene.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.U3d.Elements;

internal sealed class U3dLineSetWriter : TreeNode9
{
    /// <summary>
    /// The values corresponding to the line strips.
    /// </summary>
    private List<RecordData> lineSetEntries;

    /// <summary>
    /// Initializes a new instance of the <see cref="U3dLineSetWriter"/> class.
    /// </summary>
    public U3dLineSetWriter(U3dScene scene)
        : base(scene)
    {
        SetInfo(U3dBlockType.GeneratorLineSetU3D);
        SetLineSetEntries(new List<RecordData>());
    }

    public List<RecordData> GetLineSetEntries()
    {
        return this.lineSetEntries;
    }

    public void SetLineSetEntries(List<RecordData> value)
    {
        this.lineSetEntries = value;
    }

    /// <summary>
    /// Raises target to value only when target is already nonzero and smaller; e.g. target 3, value
    /// 10 gives 10, while target 0 stays 0 and target 12 stays 12.
    /// </summary>
    private void UpdateValue(ref uint target, uint value)
    {
        if (target > 0 && target < value)
        {
            target = value;
        }
    }

    /// <summary>
    /// Reads block.
    /// </summary>
    /// <param name="stream">The stream to read from.</param>
    protected override void WriteCore(ArithmeticBitReader stream)
    {
        // The Id keys both Scene.authorLineSets and Scene.BaseData; an existing description is
        // reused, so a repeated Id overwrites its shared counts.
        stream.ReadString(out this.Id);

        if (!this.Scene.authorLineSets.ContainsKey(this.Id))
        {
            this.Scene.authorLineSets.Add(this.Id, new U3dAuthorLineSetDescription());
        }

        var lsd = this.Scene.authorLineSets[this.Id];

        // The first two values are read to advance the stream and are not kept; BuildCore writes
        // zeros in their place.
        uint first, second;
        stream.ReadUInt32(out first);
        stream.ReadUInt32(out second);
        stream.ReadUInt32(out lsd.NumLines);
        stream.ReadUInt32(out lsd.NumPositions);
        stream.ReadUInt32(out lsd.NumNormals);
        stream.ReadUInt32(out lsd.NumDiffuseColors);
        stream.ReadUInt32(out lsd.NumSpecularColors);
        stream.ReadUInt32(out lsd.NumTexCoords);
        stream.ReadUInt32(out lsd.NumMaterials);

        // Nonzero per-vertex attribute counts are lifted to at least two per line; with NumLines
        // 5, NumNormals 4 becomes 10, while NumNormals 0 stays 0.
        this.UpdateValue(ref lsd.NumNormals, 2 * lsd.NumLines);
        this.UpdateValue(ref lsd.NumDiffuseColors, 2 * lsd.NumLines);
        this.UpdateValue(ref lsd.NumSpecularColors, 2 * lsd.NumLines);
        this.UpdateValue(ref lsd.NumTexCoords, 2 * lsd.NumLines);

        // Appends NumMaterials materials to Shaders, which BuildCore writes back one by one; a
        // reused description keeps earlier ones too.
        for (int ii = 0; ii < lsd.NumMaterials; ii++)
        {
            var r = new U3dAuthorMaterial();
            r.Read(stream);

            lsd.Shaders.Add(r);
        }

        // The base data is wrapped around the description only the first time an Id is seen; later
        // reads keep the existing object.
        if (!this.Scene.BaseData.ContainsKey(this.Id))
        {
            this.Scene.BaseData.Add(this.Id, new U3dAuthorLineSet(lsd));
        }

        var ls = this.Scene.BaseData[this.Id];
        var baseDesc = ls.GetDescriptionCopy();

        baseDesc.NumLines = 0;
        baseDesc.NumPositions = 0;
        baseDesc.NumNormals = 0;
        baseDesc.NumDiffuseColors = 0;
        baseDesc.NumSpecularColors = 0;
        baseDesc.NumTexCoords = 0;

        uint tmp = 0;
        stream.ReadUInt32(out tmp);
        stream.ReadUInt32(out tmp);
        stream.ReadUInt32(out tmp);

        stream.ReadSingle(out lsd.InverseQuantPosition);
        stream.ReadSingle(out lsd.InverseQuantNormal);
        stream.ReadSingle(out lsd.InverseQuantTexCoord);
        stream.ReadSingle(out lsd.InverseQuantDiffuseColor);
        stream.ReadSingle(out lsd.InverseQuantSpecularColor);

        uint unknown, unknown1, unknown2;
        stream.ReadUInt32(out unknown);
        stream.ReadUInt32(out unknown1);
        stream.ReadUInt32(out unknown2);

        stream.ReadUInt32(out var ls_count);
        // The post-decrement loop runs exactly ls_count times (3 gives 3, 0 gives none); records
        // are appended, so two reads on one instance accumulate both sets.
        while (ls_count --> 0)
        {
            var r = default(RecordData);
            r.ReadFrom(stream);

            this.GetLineSetEntries().Add(r);
        }
    }

    /// <summary>
    /// Writes block.
    /// </summary>
    /// <param name="stream">The stream to write to.</param>
    protected override void BuildCore(RangeEncoder stream)
    {
        // The description must already exist for Id, as WriteCore registers it.
        var lsd = this.Scene.authorLineSets[this.Id];

        stream.WriteString(this.Id);
        stream.WriteUInt32(0);
        stream.WriteUInt32(0);
        stream.WriteUInt32(lsd.NumLines);
        stream.WriteUInt32(lsd.NumPositions);
        stream.WriteUInt32(lsd.NumNormals);
        stream.WriteUInt32(lsd.NumDiffuseColors);
        stream.WriteUInt32(lsd.NumSpecularColors);
        stream.WriteUInt32(lsd.NumTexCoords);
        stream.WriteUInt32(lsd.NumMaterials);

        // Writes every entry in Shaders, so its count must equal the NumMaterials written above
        // for a reader expecting that many.
        foreach (var r in lsd.Shaders)
        {
            r.Write(stream);
        }

        stream.WriteUInt32(0);
        stream.WriteUInt32(0);
        stream.WriteUInt32(0);

        // Must precede the writes below: it stores fresh inverse factors into the same description
        // object lsd refers to.
        this.CalcQuantDistance();

        stream.WriteSingle(lsd.InverseQuantPosition);
        stream.WriteSingle(lsd.InverseQuantNormal);
        stream.WriteSingle(lsd.InverseQuantTexCoord);
        stream.WriteSingle(lsd.InverseQuantDiffuseColor);
        stream.WriteSingle(lsd.InverseQuantSpecularColor);

        stream.WriteUInt32(0);
        stream.WriteUInt32(0);
        stream.WriteUInt32(0);
        stream.WriteUInt32((uint)this.GetLineSetEntries().Count);

        foreach (var r in this.GetLineSetEntries())
        {
            r.WriteTo(stream);
        }
    }

    private void CalcQuantDistance()
    {
        var ls = this.Scene.authorLineSets[this.Id];
        var ls_data = this.Scene.BaseData[this.Id];

        // Every quality is fixed at 1000, so each conditional below takes its power-of-two branch:
        // 2^18 for positions and 2^14 for the rest.
        uint positionQuality = 1000;
        uint normalQuality = 1000;
        uint textureCoordQuality = 1000;
        uint diffuseColorQuality = 1000;
        uint specularColorQuality = 1000;

        this.Scene.QuantDistancePosition = (1000 == positionQuality) ? (float)System.Math.Pow(2, 18.0) : (float)System.Math.Pow(1.00765376041050364, positionQuality + 545);

        //Calculate bounding box.
        var pmin = new Vector3F(ls_data.Positions[0]);
        // Positions[0] seeds both corners, so the base data needs at least one position; the loop
        // then runs to the description's NumPositions.
        var pmax = new Vector3F(ls_data.Positions[0]);

        for (int ii = 1; ii < ls.NumPositions; ii++)
        {
            // Adding the difference times 0 or 1 moves a corner only when the coordinate is
            // smaller, or larger for pmax, giving per-axis extremes.
            pmin.X += (ls_data.Positions[ii].X - pmin.X) * (ls_data.Positions[ii].X < pmin.X ? 1 : 0);
            pmin.Y += (ls_data.Positions[ii].Y - pmin.Y) * (ls_data.Positions[ii].Y < pmin.Y ? 1 : 0);
            pmin.Z += (ls_data.Positions[ii].Z - pmin.Z) * (ls_data.Positions[ii].Z < pmin.Z ? 1 : 0);

            pmax.X += (ls_data.Positions[ii].X - pmax.X) * (ls_data.Positions[ii].X > pmax.X ? 1 : 0);
            pmax.Y += (ls_data.Positions[ii].Y - pmax.Y) * (ls_data.Positions[ii].Y > pmax.Y ? 1 : 0);
            pmax.Z += (ls_data.Positions[ii].Z - pmax.Z) * (ls_data.Positions[ii].Z > pmax.Z ? 1 : 0);
        }

        Vector3F midpointVector = new Vector3F(pmin);
        midpointVector += pmax;
        midpointVector *= 0.5f;

        //Calculate Maximum Distance From Center
        float maxDistFromCenter = 0.0f;
        float distFromMidpoint = 0.0f;
        for (int ii = 0; ii < ls.NumPositions; ii++)
        {
            distFromMidpoint = (midpointVector - ls_data.Positions[ii]).SquareLength;
            maxDistFromCenter += (distFromMidpoint - maxDistFromCenter) * (distFromMidpoint > maxDistFromCenter ? 1 : 0);
        }

        if (maxDistFromCenter > 0)
        {
            // With positions (0,0,0) and (2,0,0) the midpoint is (1,0,0) and the max squared
            // distance 1, so 262144 stays 262144; a single point gives 0 and skips the division.
            this.Scene.QuantDistancePosition /= (float)System.Math.Sqrt(maxDistFromCenter);
        }

        //Make sure that the inverse quantized bounding box and positions always fit within a 32-bit unsigned integer.
        var numRange = System.Math.Max(System.Math.Abs(pmax.X), System.Math.Abs(pmax.Y));
        numRange = System.Math.Max(numRange, System.Math.Abs(pmax.Z));
        numRange = System.Math.Max(numRange, System.Math.Abs(pmin.X));
        numRange = System.Math.Max(numRange, System.Math.Abs(pmin.Y));
        numRange = System.Math.Max(numRange, System.Math.Abs(pmin.Z));
        // With numRange 2, maxDist is 2147483392 and Min keeps 262144 in that example; if every
        // coordinate is zero the float division yields positive infinity and the earlier value is
        // kept.
        float maxDist = 4294966784 / numRange;

        this.Scene.QuantDistancePosition = System.Math.Min(this.Scene.QuantDistancePosition, maxDist);

        //Determine the normal quantization distance based on normalQuality.
        this.Scene.minY = (1000 == normalQuality) ? (float)System.Math.Pow(2, 14.0) : (float)System.Math.Pow(1.00486382042378538, normalQuality + 857);

        //Determine the diffuse color quantization distance based on diffuseColorQuality.
        this.Scene.maxY = (1000 == diffuseColorQuality) ? (float)System.Math.Pow(2, 14.0) : (float)System.Math.Pow(1.00222945148905243, diffuseColorQuality + 1741);

        //Determine QuantDistanceSpecularColor based on specularColorQuality.
        this.Scene.QuantDistanceSpecularColor = (1000 == specularColorQuality) ? (float)System.Math.Pow(2, 14.0) : (float)System.Math.Pow(1.00222945148905243, specularColorQuality + 1741);

        //Determine QuantDistanceTexCoord based on textureCoordQuality.
        this.Scene.QuantDistanceTexCoord = (1000 == textureCoordQuality) ? (float)System.Math.Pow(2, 14.0) : (float)System.Math.Pow(1.00486382042378538, textureCoordQuality + 857);

        //Set the inverses of the quantization distances in the line set description.
        ls.InverseQuantPosition = 1.0f / this.Scene.QuantDistancePosition;
        // Scene.minY and Scene.maxY hold the normal and diffuse color distances, so each inverse
        // pairs with a distance set above; with the fixed qualities all are 1/16384, position
        // 1/262144 in the example.
        ls.InverseQuantNormal = 1.0f / this.Scene.minY;
        ls.InverseQuantTexCoord = 1.0f / this.Scene.QuantDistanceTexCoord;
        ls.InverseQuantDiffuseColor = 1.0f / this.Scene.maxY;
        ls.InverseQuantSpecularColor = 1.0f / this.Scene.QuantDistanceSpecularColor;
    }
}
