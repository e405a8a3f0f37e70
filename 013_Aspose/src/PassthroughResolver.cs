/*
 * Resolves every value to itself, unchanged, and gives no default object, since ResolveDefault
 * returns null.
 */
using System;

	internal sealed class PassthroughResolver:IObjectResolver{public PassthroughResolver():base()            {            }public T Resolve<T>(T value) where T:class{return value;}public System.IDisposable ResolveDefault(){return null;}}
