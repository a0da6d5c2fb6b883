/*
 * Reuses the slider's handle-dragging behaviour unchanged under a separate component type.
 */
using UnityEngine;

public class SpiderSliderBar : SliderBar 
{
}
