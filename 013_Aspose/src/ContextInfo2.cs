/*
 * Abstract disposable base whose Dispose does nothing but call Maintenance.d().
 */
using System;
internal abstract class ContextInfo2 : IDisposable {
protected ContextInfo2() {
}
public void Dispose() {
Maintenance.d();
}
}
