/// <summary>
/// Applies a watermark to an image or drawing entity, with separate calls to set and to notify
/// WatermarkingStatus, a Reset call, and GetGuard returning the GuardLevel.
/// </summary>
internal interface IWatermarkable{void ApplyToImage(ZenviNor.Image image);void ApplyTo(ZenviNor.IDrawingEntity entity);void SetStatus(ZenviNor.WatermarkGuard.WatermarkingStatus status);void NotifyStatus(ZenviNor.WatermarkGuard.WatermarkingStatus status);void Reset();GuardLevel GetGuard();}
