// A small stand-in for the per-object component (HighlightableObject) of a third-party highlighting asset: it only keeps which highlight is on. Not the asset's code.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool constantly { get; private set; }
    public Color constantColor { get; private set; }
    public bool flashing { get; private set; }
    public Color flashingColorMin { get; private set; }
    public Color flashingColorMax { get; private set; }
    public float flashingFrequency { get; private set; }
    public bool occluder { get; private set; }

    public void ConstantOn(Color color)
    {
        constantColor = color;
        constantly = true;
    }

    public void ConstantOff() { constantly = false; }

    public void FlashingOn() { flashing = true; }
    public void FlashingOff() { flashing = false; }
    public void FlashingSwitch() { flashing = !flashing; }

    public void FlashingParams(Color color1, Color color2, float freq)
    {
        flashingColorMin = color1;
        flashingColorMax = color2;
        flashingFrequency = freq;
    }

    public void OccluderOn() { occluder = true; }
}
