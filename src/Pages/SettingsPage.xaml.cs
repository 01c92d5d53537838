/*
 * Lets the user choose a note playback duration with a slider, hear a preview, and save it to
 * local storage. The slider works in tenths of a second. The constructor and the change handler
 * both turn the slider value into the seconds label. The change handler also keeps the raw value
 * for the save button, which writes it under the same key the constructor reads.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;

namespace PerfectPitchPractice.Pages {
    
    
    public partial class SettingsPage : ContentPage {
        
        /// <summary>
        /// The last slider value from the change handler, in tenths of a second; the save handler
        /// stores it unchanged.
        /// </summary>
        double speed;
        
        public SettingsPage() {
            InitializeComponent();

            Slider slider = (Slider)ButtonSlider.FindByName("SpeedSlider");
            // Stored in tenths of a second, so the default of 15 shows as 1.5 seconds.
            slider.Value = Storage.LocalStorage.GetValueDouble("selnerel_perfect_pitch_practice_playback_speed", 15);

            // The cast drops the fraction before dividing, so a slider at 23.7 shows 2.3.
            PlaybackSpeed.Text = ((int)slider.Value / 10.0).ToString();

            // Only an exact one second takes the singular, so 1.5 still reads "Seconds".
            if (PlaybackSpeed.Text == "1")
                Seconds.Text = "Second";
            else
                Seconds.Text = "Seconds";

            slider.ValueChanged += SpeedSlider_ValueChanged;
            SaveSpeed.Clicked += SaveSpeed_Clicked;
            TestButton.Clicked += TestButton_Clicked;
        }

        async void TestButton_Clicked(object sender, EventArgs e) {
            // Stays disabled until playback ends, so repeated presses cannot start overlapping
            // players.
            TestButton.IsEnabled = false;

            Model.Note note = new Model.Note();

            ISimpleAudioPlayer player = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();

            string value = Storage.LocalStorage.GetValue("selnerel_perfect_pitch_practice_instrument", "Piano");
            Model.Instrument instrument = Logic.NoteFunctions.StringToInstrument(value);
            if(instrument == Model.Instrument.Piano) {
                note.NoteName = Model.NoteName.C;
                note.Octave = 4;
            }
            else if(instrument == Model.Instrument.Trumpet) {
                note.NoteName = Model.NoteName.F;
                note.Octave = 4;
            }
            else if (instrument == Model.Instrument.Euphonium) {
                note.NoteName = Model.NoteName.F;
                note.Octave = 3;
            }
            else if (instrument == Model.Instrument.Clarinet) {
                note.NoteName = Model.NoteName.Eb;
                note.Octave = 4;
            }
            else if (instrument == Model.Instrument.Harmonica) {
                note.NoteName = Model.NoteName.C;
                note.Octave = 4;
            }
            else if (instrument == Model.Instrument.Organ) {
                note.NoteName = Model.NoteName.C;
                note.Octave = 3;
            }

            // The file name joins the note name, the octave and the stored instrument string; with
            // the default instrument this gives C4Piano.mp3.
            player.Load(note.NoteName.ToString()+note.Octave.ToString()+value+".mp3");
            player.Play();

            // The duration is read from the label, so it follows the slider even before saving.
            await Task.Delay((int)(Convert.ToDouble(PlaybackSpeed.Text) * 1000));

            player.Stop();
            player.Dispose();

            TestButton.IsEnabled = true;
        }

        void SaveSpeed_Clicked(object sender, EventArgs e) {
            // Stays disabled until the next slider change turns it back on.
            SaveSpeed.IsEnabled = false;
            Storage.LocalStorage.SetValueDouble("selnerel_perfect_pitch_practice_playback_speed", speed);
        }

        void SpeedSlider_ValueChanged(object sender, ValueChangedEventArgs e) {
            Slider slider = (Slider)sender;
            PlaybackSpeed.Text = ((int)slider.Value / 10.0).ToString();

            if (PlaybackSpeed.Text == "1")
                Seconds.Text = "Second";
            else
                Seconds.Text = "Seconds";

            speed = slider.Value;
            SaveSpeed.IsEnabled = true;
        }
    }
}
