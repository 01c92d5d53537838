/*
 * Wires the More and Less buttons to step SpeedSlider by one, clamping the result to stay within 5
 * through 20.
 */
using System;
using Xamarin.Forms;

namespace PerfectPitchPractice.Controls
{
    public partial class ButtonSlider : ContentView
    {
        public ButtonSlider()
        {
            InitializeComponent();

            MoreButton.Clicked += MoreButton_Clicked;
            LessButton.Clicked += LessButton_Clicked;
        }

        void LessButton_Clicked(object sender, EventArgs e)
        {
            // A value of 6 or more can drop by one and stay at least 5; anything lower, such as
            // 5.5, snaps to 5.
            if (SpeedSlider.Value >= 6)
            {
                this.SpeedSlider.Value -= 1;
            }
            else
            {
                this.SpeedSlider.Value = 5;
            }
        }

        void MoreButton_Clicked(object sender, EventArgs e)
        {
            // At 19 or less one step reaches at most 20; above that, such as 19.5, snaps to 20.
            if (SpeedSlider.Value <= 19)
            {
                this.SpeedSlider.Value += 1;
            }
            else
            {
                this.SpeedSlider.Value = 20;
            }
        }
    }
}
