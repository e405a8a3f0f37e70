/*
 * Sets up a CAD object whose constructor creates each of its property columns. Each column is
 * registered on this object under its own group code with the same decoded name, and brightness
 * and contrast then get a default of 50. Point and vector properties are built from group codes
 * first and are then saved onto the object through SaveTo. LoadEntries parses the payload into
 * blocks with a BlockReader. CopyFrom takes another SettingsPanel's properties after the base
 * copy.
 */
using System.Collections.Generic;

#nullable disable
namespace SelneNo.FileFormats.OpenDocument
{
  [Tag]
  internal sealed class SettingsPanel : ShapeContainer
  {
    public SettingsPanel()
    {
      // Scalar columns are given this object when they are created, while the point properties
      // below need a separate SaveTo call to be attached.
      this.SetClassVersion((IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      // Each Vector3D is built from three group codes and each BindablePoint from two, and SaveTo
      // attaches it under the same decoded name as the columns.
      this.SetInsertionPoint(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
      this.GetInsertionPoint().SaveTo(StringDecoder.DecodeString(312960792), this);
      this.SetUVector(new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031));
      this.GetUVector().SaveTo(StringDecoder.DecodeString(312960792), this);
      this.SetVVector(new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032));
      this.GetVVector().SaveTo(StringDecoder.DecodeString(312960792), this);
      this.SetImageSize(new BindablePoint(CadGroupCode.Cad013, CadGroupCode.Cad023));
      this.GetImageSize().SaveTo(StringDecoder.DecodeString(312960792), this);
      this.SetImageDefReference((StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.SetDisplayFlags((ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.SetClippingState((ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.SetBrightness((ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      // The value is overwritten right after creation, so an object that is never loaded reports
      // 50 for brightness and contrast, while fade keeps whatever its column starts with.
      this.GetBrightness().Value = 50;
      this.SetContrast((ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad282, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.GetContrast().Value = 50;
      this.SetFade((ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad283, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.SetClipMode((BoolProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.SetImageDefReactorReference((StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad360, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.SetClipBoundaryType((ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      this.SetClipBoundaryVertexCount((IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject) this, StringDecoder.DecodeString(312960792)));
      // An empty point list is set so that GetItems has a list before anything is read or copied.
      this.SetItems(new System.Collections.Generic.List<BindablePoint>());
    }

    /// <summary>
    /// A new BlockReader is built over the payload on every call, so the entries are parsed again
    /// each time rather than cached, with the state passed through to the reader.
    /// </summary>
    internal System.Collections.Generic.List<BinaryBufferReader> LoadEntries(SurfaceState state)
    {
      return new BlockReader(this.Payload(), state).ReadBlocks();
    }

    /// <summary>
    /// Base fields are copied first; when source is not a SettingsPanel, only those are taken and
    /// the method returns early.
    /// </summary>
    internal override void CopyFrom(DxfObject source)
    {
      base.CopyFrom(source);
      SettingsPanel other = source as SettingsPanel;
      if (other == null)
        return;
      // Each getter's result goes straight to the matching setter, and no new columns are created
      // here, unlike in the constructor.
      this.SetClassVersion(other.GetClassVersion());
      this.SetInsertionPoint(other.GetInsertionPoint());
      this.SetUVector(other.GetUVector());
      this.SetVVector(other.GetVVector());
      this.SetImageSize(other.GetImageSize());
      this.SetImageDefReference(other.GetImageDefReference());
      this.SetDisplayFlags(other.GetDisplayFlags());
      this.SetClippingState(other.GetClippingState());
      this.SetBrightness(other.GetBrightness());
      this.SetContrast(other.GetContrast());
      this.SetFade(other.GetFade());
      this.SetClipMode(other.GetClipMode());
      this.SetImageDefReactorReference(other.GetImageDefReactorReference());
      this.SetClipBoundaryType(other.GetClipBoundaryType());
      this.SetClipBoundaryVertexCount(other.GetClipBoundaryVertexCount());
      this.SetItems(other.GetItems());
    }
  }
}
