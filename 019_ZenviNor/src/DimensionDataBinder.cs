/// <summary>
/// Copies dimension values between a polyline entity and this handler's dimension state. Subscribe
/// reads entity values into ezri and GetDimension(), and Unsubscribe writes those same values back
/// to the entity. ReadBody and Process are empty, so this handler reads and writes no stream data
/// of its own. An entity that is not a CadPolylineEntity is ignored by both methods.
/// </summary>
internal sealed class DimensionDataBinder : RotatedDimensionHandler, IEventRegistrar
    {
        public override void ReadBody()
        {
            // do nothing
        }

        public override void Process(BitWriter5 writer)
        {
            // do nothing
        }

        public void Subscribe(CadEntityHandler2 entity)
        {
            // Casting to object first lets the as-conversion compile whatever the static relation
            // between the two types; a non-polyline entity yields null.
            var ent = (object)entity as CadPolylineEntity;
            if (ent != null)
            {
                ezri.DefinitionPoint = ent.GetStartPoint();
                ezri.MiddleTextLocation = ent.GetEndPoint();
                ezri.DimensionType = ent.GetFlags8();
                ezri.BlockTranslationVector = ent.GetThirdPoint();
                ezri.Text = ent.GetText();
                ezri.HorizontalDirection = ent.GetThickness();
                ezri.TextRotationAngle = ent.GetWidth();
                GetDimension().DefinitionPoint1 = ent.GetCenterPoint();
                GetDimension().DefinitionPoint2 = ent.GetAxisPoint();
                GetDimension().RotationAngle = ent.GetRotation();
                GetDimension().ExtensionLineAngle = ent.GetElevation();
            }
        }

        public void Unsubscribe(CadEntityHandler2 entity)
        {
            var ent = (object)entity as CadPolylineEntity;
            if (ent != null)
            {
                ent.SetStartPoint(ezri.DefinitionPoint);
                ent.SetEndPoint(ezri.MiddleTextLocation);
                // DimensionType is cut to its low byte here, so a value of 300 is stored as 44.
                ent.SetFlags5((byte)ezri.DimensionType);
                ent.SetThirdPoint(ezri.BlockTranslationVector);
                ent.SetText(ezri.Text);
                // A null HorizontalDirection is written as 0, and the same holds for
                // ExtensionLineAngle below.
                ent.SetThickness(ezri.HorizontalDirection ?? 0);
                ent.SetWidth(ezri.TextRotationAngle);
                ent.SetCenterPoint(GetDimension().DefinitionPoint1);
                ent.SetAxisPoint(GetDimension().DefinitionPoint2);
                ent.SetRotation(GetDimension().RotationAngle);
                ent.SetElevation(GetDimension().ExtensionLineAngle ?? 0);
            }
        }
    }
