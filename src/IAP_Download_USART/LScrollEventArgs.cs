/*
 * Event data carrying two float positions, a slider position and a shown position; the constructor
 * sets both, and both can be reassigned later.
 */
using System;
using System.ComponentModel.Design;

namespace IAP_Download_USART
{
    public class LScrollEventArgs : EventArgs
    {
        public LScrollEventArgs(float sliderPosition, float showPosition)
        {
            this.SliderPosition = sliderPosition;
            this.ShowPosition = showPosition;
        }
        public float SliderPosition { get; set; }
        public float ShowPosition { get; set; }
    }
}
