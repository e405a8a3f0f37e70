/*
 * Exposes two stored Type values and an XCL value through ACL's overrides.
 */
using System;

internal sealed class ECL : ACL {
    public override Type ACLiFt() {
        return this.d;
    }

    public override Type ACLiFn() {
        return this.v;
    }

    public override XCL ACLiFB() {
        return this.c;
    }
}
