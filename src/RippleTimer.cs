/*
 * Every Rate seconds, asks this object's UIRipple to spawn a ripple at Offset, then sets the next
 * colour from Colors, so each colour applies to the following ripple.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIRipple))]
public class RippleTimer : MonoBehaviour
{
    public List<Color> Colors = new List<Color>();
    public Vector2 Offset;
    public float Rate;
    private float T = 0;
    private int ColorIndex = 0;

    void Update()
    {
        if (Time.time - T >= Rate )
        {
            GetComponent<UIRipple>().CreateRipple(Offset);
            T = Time.time;
            if (Colors.Count > 0)
            {
                GetComponent<UIRipple>().StartColor = Colors[ColorIndex];
                GetComponent<UIRipple>().EndColor = Colors[ColorIndex];
                ColorIndex++;
                // Wraps the index: with three colours it goes 0, 1, 2, 0.
                ColorIndex = ColorIndex % Colors.Count;
            }

        }
    }
}
