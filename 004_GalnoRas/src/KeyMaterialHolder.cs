/*
 * Generates key bytes once and caches them in a static field. Each SetValue call then wraps them
 * in a new MemoryStream and passes value, stream and extraData as one array to receiver.Equals.
 */
using System;
/// <summary>
/// The double check around the lock makes concurrent first calls run KeyGenerator only once. The
/// Equals result is discarded.
/// </summary>
internal sealed class KeyMaterialHolder:TypeCache<KeyMaterialHolder>,IValueSetter{[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private static readonly object receiver;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private static readonly byte[] extraData;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private static byte[] keyBytes;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private static readonly object syncRoot;public void SetValue(object value,bool flag){object stream=null;if(keyBytes==null){lock(syncRoot){if(keyBytes==null){keyBytes=new KeyGenerator().bxwm();}}}stream=new System.IO.MemoryStream(keyBytes);object[]arguments=new object[]{value,stream,extraData};receiver.Equals(arguments);}}
