/*
 * Obsolete delegate with the usual sender-and-EventArgs event shape; any use of it raises a
 * compiler warning.
 */
using System;

[Obsolete]
internal delegate void DataChangedHandler(object sender, EventArgs e);
