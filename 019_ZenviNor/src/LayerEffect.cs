/// <summary>
/// Ten layer effects numbered 0 to 9 in declared order, DropShadow first, BevelEmboss last.
/// </summary>
[StringValue]internal enum LayerEffect:int{DropShadow,OuterGlow,PatternOverlay,GradientOverlay,ColorOverlay,Satin,InnerGlow,InnerShadow,Stroke,BevelEmboss,}
