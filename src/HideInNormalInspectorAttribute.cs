/// <summary>
/// Marks public runtime-state fields that the normal inspector does not show.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class HideInNormalInspectorAttribute : System.Attribute
{
}
