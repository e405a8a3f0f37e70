/*
 * Returns length and area as doubles for entities that are both measurable and drawing entities.
 */
using ZenviNor;
using ZenviNor.CoreExceptions;
using ZenviNor.Measurement;

#nullable disable
internal interface IMeasurer<in T0> where T0 : IMeasurableEntity, IDrawingEntity
{
  double MeasureLength(T0 obj);

  double MeasureArea(T0 obj);
}
