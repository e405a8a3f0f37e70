/*
 * Delegate type for a callback that receives one ObjectBase item and returns nothing.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal delegate void BitmapCallback(ObjectBase item);
