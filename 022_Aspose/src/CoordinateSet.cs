/*
 * Mutable struct holding five Double values named A through E, each zero by default.
 */
using System;

internal struct CoordinateSet {
    public Double A;
    public Double B;
    public Double C;
    public Double D;
    public Double E;
}
