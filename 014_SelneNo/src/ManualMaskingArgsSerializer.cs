/// <summary>
/// Writes a presence flag, then the Mask as a GraphicsPath through ObjectSerializer. ReadObject
/// reads in that same order and returns null when the flag is false.
/// </summary>
internal sealed class ManualMaskingArgsSerializer : IBinarySerializer
{
    public void WriteObject(object a, System.IO.BinaryWriter b)
    {
        // A null object writes only false and nothing after it.
        b.Write(a != null);
        if (a == null)
            return;
        ObjectSerializer.WriteObject(((SelneNo.Masking.Options.ManualMaskingArgs)a).Mask, typeof(SelneNo.GraphicsPath), b);
    }

    public object ReadObject(System.IO.BinaryReader a)
    {
        System.IO.BinaryReader binaryReader = a;
        if (!binaryReader.ReadBoolean())
            return null;
        SelneNo.Masking.Options.ManualMaskingArgs manualMaskingArgs = new SelneNo.Masking.Options.ManualMaskingArgs();
        System.Type type = typeof(SelneNo.GraphicsPath);
        manualMaskingArgs.Mask = (SelneNo.GraphicsPath)ObjectSerializer.ReadObject(type, a);
        return manualMaskingArgs;
    }
}
