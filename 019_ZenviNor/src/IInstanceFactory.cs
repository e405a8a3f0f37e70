/*
 * Tests whether it can build a given type with given properties, builds it from an argument array,
 * and carries a settable shift point.
 */
using System;

internal interface IInstanceFactory {

	Vector3D2 ShiftPoint { get; set; }

	bool CanCreate(Type type, Transform2 properties);

	object Create(Type type, Transform2 properties, object[] arguments);
}
