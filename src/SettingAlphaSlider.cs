/// <summary>
/// Adds nothing to SliderBar; the three alpha sliders use this type.
/// </summary>
public class SettingAlphaSlider : SliderBar
{
}
