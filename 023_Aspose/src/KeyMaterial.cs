#pragma warning disable
public static class KeyMaterial
{
/// <summary>
/// Each call returns a new array, so changes by one caller never reach another.
/// </summary>
public static global::System.Byte[] KeyBytes(){
// Placeholder key material.
return new global::System.Byte[8];
}
public static global::System.Byte[] PublicKeyBlob(){
// Placeholder public key blob.
return new global::System.Byte[160];
}
}
