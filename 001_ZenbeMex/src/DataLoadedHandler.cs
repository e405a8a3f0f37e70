/*
 * Same sender-and-EventArgs shape as the other obsolete handler; using it also raises a compiler
 * warning.
 */
using System;

[Obsolete]
internal delegate void DataLoadedHandler(object sender, EventArgs e);
