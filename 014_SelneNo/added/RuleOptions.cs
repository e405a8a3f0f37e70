/// <summary>
/// Which OpenType layout table (substitution or positioning) a rule comes from, or a default or alternate rule.
/// </summary>
internal enum RuleOptions
{
    Default,
    GSUB,
    GPOS,
    Alternate
}
