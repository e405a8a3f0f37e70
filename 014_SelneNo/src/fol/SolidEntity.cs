/*
 * Models a shape entity whose elevation, line weight, name, two scale values and rotation are held
 * as group-code property objects, all registered under a single decoded key. The session and
 * origin vectors are saved under that same key. The constructor builds and registers everything,
 * and the get/set pairs change each property's Value in place. WriteEntity first writes the shared
 * fields and a leading field. It then writes every value through WriteProperty tagged with the one
 * key, and ends with the extended data.
 */
using SelneNo;

    /// <summary>
    /// Represents Shape.
    /// </summary>
    internal sealed partial class SolidEntity : Component
    {
        /// <summary>
        /// Insertion point built from group codes 10/20/30 and written through WriteProperty under
        /// those codes.
        /// </summary>
        private Vector3D origin;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidEntity"/> class.
        /// </summary>
        public SolidEntity()
        {
            this.SetMode(DxfEntityType.SHAPE);
            // Here the session vector is saved before origin is even created; both go under the
            // same key.
            this.GetSession().SaveTo(StringDecoder.DecodeString(312964473), this);
            // CreateColumn only creates the property, so each one is tied to the entity explicitly
            // by the AddEntry calls below; dropping one of those calls leaves that property out.
            this.elevation = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad039);
            this.SetOrigin(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
            this.GetOrigin().SaveTo(StringDecoder.DecodeString(312964473), this);
            this.lineWeight = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
            this.name = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad002);
            // The first scale value uses group code 50 and the second uses 41; WriteEntity writes
            // them in that order.
            this.scaleA = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad050);
            this.scaleB = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad041);
            this.rotation = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad051);
            // All six properties are added under the one key, in the order they were created.
            this.AddEntry(StringDecoder.DecodeString(312964473), this.elevation);
            this.AddEntry(StringDecoder.DecodeString(312964473), this.lineWeight);
            this.AddEntry(StringDecoder.DecodeString(312964473), this.name);
            this.AddEntry(StringDecoder.DecodeString(312964473), this.scaleA);
            this.AddEntry(StringDecoder.DecodeString(312964473), this.scaleB);
            this.AddEntry(StringDecoder.DecodeString(312964473), this.rotation);
        }

        /// <summary>
        /// Gets the origin.
        /// </summary>
        public Vector3D GetOrigin()
        {
            return this.origin;
        }

        /// <summary>
        /// Sets the origin.
        /// </summary>
        public void SetOrigin(Vector3D value)
        {
            // Only assigns the field; the new vector is not saved to the entity, unlike the
            // constructor's origin.
            this.origin = value;
        }

        /// <summary>
        /// Gets shape name.
        /// </summary>
        public string GetName()
        {
            return this.name.Value;
        }

        /// <summary>
        /// Sets shape name.
        /// </summary>
        public void SetName(string value)
        {
            // Changes Value on the registered property object, so the entry added in the
            // constructor reflects the new name.
            this.name.Value = value;
        }

        /// <summary>
        /// Gets the rotation.
        /// </summary>
        public double GetRotation()
        {
            return this.rotation.Value;
        }

        /// <summary>
        /// Sets the rotation.
        /// </summary>
        public void SetRotation(double value)
        {
            this.rotation.Value = value;
        }

        /// <summary>
        /// Gets the first scale value.
        /// </summary>
        public double GetScaleA()
        {
            return this.scaleA.Value;
        }

        /// <summary>
        /// Sets the first scale value.
        /// </summary>
        public void SetScaleA(double value)
        {
            this.scaleA.Value = value;
        }

        /// <summary>
        /// Gets the line weight.
        /// </summary>
        public double GetLineWeight()
        {
            return this.lineWeight.Value;
        }

        /// <summary>
        /// Sets the line weight.
        /// </summary>
        public void SetLineWeight(double value)
        {
            this.lineWeight.Value = value;
        }

        /// <summary>
        /// Gets the elevation.
        /// </summary>
        public double GetElevation()
        {
            return this.elevation.Value;
        }

        /// <summary>
        /// Sets the elevation.
        /// </summary>
        public void SetElevation(double value)
        {
            this.elevation.Value = value;
        }

        /// <summary>
        /// Gets the second scale value.
        /// </summary>
        public double GetScaleB()
        {
            return this.scaleB.Value;
        }

        /// <summary>
        /// Sets the second scale value.
        /// </summary>
        public void SetScaleB(double value)
        {
            this.scaleB.Value = value;
        }

        /// <inheritdoc/>
        internal override void WriteEntity(DocumentWriter writer, StreamContainer container)
        {
            // The shared base fields are written first, before anything specific to this entity.
            this.SaveFields(writer, container, string.Empty, false);
            // A leading field pairing one decoded code with this entity's key comes before its
            // values.
            writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964473), AutoCadVersion.NONE, 3, 1);
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad039, this.GetElevation(), StringDecoder.DecodeString(312964473));
            // Unlike the attribute definition, origin here goes through WriteProperty with its
            // group codes and the key.
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad010, this.GetOrigin().X, StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad020, this.GetOrigin().Y, StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad030, this.GetOrigin().Z, StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad040, this.GetLineWeight(), StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad002, this.GetName(), StringDecoder.DecodeString(312964473));
            // The scale values are written in code order 50 then 41, matching the order of the
            // constructor's AddEntry calls.
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad050, this.GetScaleA(), StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad041, this.GetScaleB(), StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad051, this.GetRotation(), StringDecoder.DecodeString(312964473));
            // The session vector's components come last among the values, under codes 210, 220 and
            // 230.
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad210, this.GetSession().X, StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad220, this.GetSession().Y, StringDecoder.DecodeString(312964473));
            writer.WriteProperty(this.EntriesByHandle, container, CadGroupCode.Cad230, this.GetSession().Z, StringDecoder.DecodeString(312964473));
            // Extended data always ends this entity's output.
            writer.WriteXdata(container, this.XdataContainer);
        }
    }
