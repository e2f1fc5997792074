/// <summary>
/// Applies one passive skill when called.
/// </summary>
public delegate void PassiveSkillEffect();
