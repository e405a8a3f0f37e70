/*
 * Keeps a list of PunctualLight objects as extra properties of a GLB owner and serializes the list
 * under one JSON key. WriteProperties writes the base properties first, then the list.
 * ReadProperty fills the same list when that key appears and passes any other key to the base
 * class. AddLight creates, names and appends a light, then returns it for further setup.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using System.Collections.Generic;

namespace ZenviNor.Internal
{
  internal sealed class LightExtras : ExtraProperties
  {
    private ChildCollection<PunctualLight, GlbData> lights;

    internal LightExtras(GlbData owner)
      : base((GlbData) null)
    {
      this.lights = new ChildCollection<PunctualLight, GlbData>(owner);
    }

    internal override void WriteProperties(ValueWriter5 writer)
    {
      base.WriteProperties(writer);
      IReadOnlyList<PunctualLight> items = (IReadOnlyList<PunctualLight>) this.lights;
      JsonSerializable.fvoo<PunctualLight>(writer, ResourceStrings2.GetString(-923341410), items, new int?(1));
    }

    internal override void ReadProperty(string name, ref JsonReader reader)
    {
      if (name == ResourceStrings2.GetString(-923341410))
        JsonSerializable.fvoy<PunctualLight>(ref reader, (ICollection<PunctualLight>) this.lights);
      else
        base.ReadProperty(name, ref reader);
    }

    public IReadOnlyList<PunctualLight> GetLights() => (IReadOnlyList<PunctualLight>) this.lights;

    public PunctualLight AddLight(string name, PunctualLightType type)
    {
      PunctualLight punctualLight = new PunctualLight(type);
      punctualLight.Name = name;
      this.lights.Add(punctualLight);
      return punctualLight;
    }
  }
}
