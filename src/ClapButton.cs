/// <summary>
/// Reuses SimpleButton behavior unchanged.
/// </summary>
public class ClapButton : SimpleButton
{
}
