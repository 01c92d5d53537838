/*
 * Lets the user choose a practice instrument and spend a stored token balance to unlock
 * instruments other than piano. The constructor loads the unlock flags, the token balance and the
 * saved instrument from LocalStorage. It highlights the saved instrument's button and, for each
 * locked instrument, shows an unlock button that is enabled only when the balance covers that
 * instrument's price (organ 100, clarinet and trumpet 250, euphonium 400, harmonica 500). Each
 * unlock handler deducts the price, saves the new balance and the unlock flag, reveals the
 * instrument, and then re-checks which other unlock buttons are still affordable. The selection
 * handlers store the chosen instrument's name and move the highlight to its button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PerfectPitchPractice.Storage;

namespace PerfectPitchPractice.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectInstrumentPage : ContentPage
    {
        /// <summary>
        /// In-memory copy of the token balance. It is read once in the constructor, and every
        /// unlock handler writes it back to storage, so it stays equal to the stored value while
        /// the page is open.
        /// </summary>
        int numberOfTokens;


        public SelectInstrumentPage()
        {
            InitializeComponent();

            // Missing keys default to false, so on a first run every instrument except piano
            // starts locked. Piano has no unlock flag and is never locked by this page.
            bool trumpetUnlocked = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_trumpet_unlocked", false);
            bool clarinetUnlocked = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_clarinet_unlocked", false);
            bool euphoniumUnlocked = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_euphonium_unlocked", false);
            bool organUnlocked = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_organ_unlocked", false);
            bool harmonicaUnlocked = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_harmonica_unlocked", false);


            // A balance that has never been stored reads as 0, which leaves every unlock button
            // disabled.
            numberOfTokens = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_tokens", 0);

            NumberOfTokens.Text = numberOfTokens.ToString();



            // The choice is stored as a plain string with "Piano" as the default. The selection
            // handlers below write the same spellings that the enum members use.
            Model.Instrument savedInstrument = Logic.NoteFunctions.StringToInstrument(LocalStorage.GetValue("selnerel_perfect_pitch_practice_instrument", "Piano"));


            // Only the saved instrument's button is set to AccentColor; the others keep the colour
            // from the XAML. If the stored value maps to none of these cases, no button is
            // highlighted.
            switch (savedInstrument)
            {
                case Model.Instrument.Piano:
                    Piano.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
                    break;

                case Model.Instrument.Organ:
                    Organ.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];

                    break;

                case Model.Instrument.Clarinet:
                    Clarinet.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
                    break;

                case Model.Instrument.Trumpet:
                    Trumpet.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
                    break;

                case Model.Instrument.Euphonium:
                    Euphonium.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
                    break;

                case Model.Instrument.Harmonica:
                    Harmonica.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
                    break;
            }







            // An unlocked instrument shows its label and its selectable button. A locked one shows
            // an unlock button instead. For example, a balance of 300 enables the trumpet and
            // clarinet unlock buttons but not euphonium (400) or harmonica (500).
            if (trumpetUnlocked)
            {
                TrumpetLabel.IsVisible = true;
                Trumpet.IsEnabled = true;
            }
            else
            {
                UnlockTrumpet.IsVisible = true;

                // This 250 threshold must match the amount deducted in UnlockTrumpet_Clicked and
                // the check in UpdateButtonsAfterPurchase, or the button states would disagree
                // with the price.
                if (numberOfTokens >= 250)
                {
                    UnlockTrumpet.IsEnabled = true;
                }

            }



            if (clarinetUnlocked)
            {
                ClarinetLabel.IsVisible = true;
                Clarinet.IsEnabled = true;
            }
            else
            {
                UnlockClarinet.IsVisible = true;

                if (numberOfTokens >= 250)
                {
                    UnlockClarinet.IsEnabled = true;
                }

            }



            if (euphoniumUnlocked)
            {
                EuphoniumLabel.IsVisible = true;
                Euphonium.IsEnabled = true;
            }
            else
            {
                UnlockEuphonium.IsVisible = true;

                if (numberOfTokens >= 400)
                {
                    UnlockEuphonium.IsEnabled = true;
                }

            }



            if (organUnlocked)
            {
                OrganLabel.IsVisible = true;
                Organ.IsEnabled = true;

            }
            else
            {
                UnlockOrgan.IsVisible = true;

                if (numberOfTokens >= 100)
                {
                    UnlockOrgan.IsEnabled = true;
                }

            }




            if (harmonicaUnlocked)
            {
                HarmonicaLabel.IsVisible = true;
                Harmonica.IsEnabled = true;

            }
            else
            {
                UnlockHarmonica.IsVisible = true;

                if (numberOfTokens >= 500)
                {
                    UnlockHarmonica.IsEnabled = true;
                }

            }
            // Handlers are attached after every button's initial visibility and enabled state has
            // been set from storage.
            UnlockOrgan.Clicked += UnlockOrgan_Clicked;

            UnlockClarinet.Clicked += UnlockClarinet_Clicked;

            UnlockTrumpet.Clicked += UnlockTrumpet_Clicked;


            UnlockEuphonium.Clicked += UnlockEuphonium_Clicked;

            UnlockHarmonica.Clicked += UnlockHarmonica_Clicked;


            Piano.Clicked += Piano_Clicked;
            Trumpet.Clicked += Trumpet_Clicked;


            Euphonium.Clicked += Euphonium_Clicked;


            Organ.Clicked += Organ_Clicked;
            Harmonica.Clicked += Harmonica_Clicked;
            Clarinet.Clicked += Clarinet_Clicked;
        }



        /// <summary>
        /// Re-checks affordability after a purchase; it only disables and never enables, because
        /// the balance can only fall on this page. The instrument button's IsEnabled marks an
        /// instrument as already unlocked, so those instruments are skipped. Example: with a
        /// balance of 300, buying the trumpet leaves 50, which disables the clarinet, organ,
        /// euphonium and harmonica unlock buttons.
        /// </summary>
        private void UpdateButtonsAfterPurchase()
        {
            if (!Organ.IsEnabled && numberOfTokens < 100)
            {
                UnlockOrgan.IsEnabled = false;
            }


            if (!Clarinet.IsEnabled && numberOfTokens < 250)
            {
                UnlockClarinet.IsEnabled = false;
            }



            if (!Trumpet.IsEnabled && numberOfTokens < 250)
            {
                UnlockTrumpet.IsEnabled = false;
            }



            if (!Euphonium.IsEnabled && numberOfTokens < 400)
            {
                UnlockEuphonium.IsEnabled = false;
            }




            if (!Harmonica.IsEnabled && numberOfTokens < 500)
            {
                UnlockHarmonica.IsEnabled = false;
            }
        }

        /// <summary>
        /// Does not check the balance itself. It depends on UnlockOrgan being enabled only when at
        /// least 100 tokens are available, which the constructor and UpdateButtonsAfterPurchase
        /// maintain.
        /// </summary>
        private void UnlockOrgan_Clicked(object sender, EventArgs e)
        {
            numberOfTokens -= 100;

            // Both the balance and the flag are saved so that the purchase persists. The
            // constructor reads these same keys the next time the page is built.
            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_tokens", numberOfTokens);
            LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_organ_unlocked", true);

            NumberOfTokens.Text = numberOfTokens.ToString();

            Organ.IsEnabled = true;

            // Hiding the unlock button stops the same instrument from being bought, and charged
            // for, a second time.
            UnlockOrgan.IsVisible = false;

            OrganLabel.IsVisible = true;

            // Called after numberOfTokens has been reduced, so the remaining unlock buttons are
            // checked against the new balance.
            UpdateButtonsAfterPurchase();
        }


        /// <summary>
        /// Same sequence as the organ purchase with a price of 250. The trumpet unlock button,
        /// which has the same price, is disabled by the follow-up check if fewer than 250 tokens
        /// remain.
        /// </summary>
        private void UnlockClarinet_Clicked(object sender, EventArgs e)
        {
            numberOfTokens -= 250;

            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_tokens", numberOfTokens);
            LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_clarinet_unlocked", true);

            NumberOfTokens.Text = numberOfTokens.ToString();

            Clarinet.IsEnabled = true;

            UnlockClarinet.IsVisible = false;

            ClarinetLabel.IsVisible = true;

            UpdateButtonsAfterPurchase();
        }

        /// <summary>
        /// Same sequence with a price of 250, shared with the clarinet.
        /// </summary>
        private void UnlockTrumpet_Clicked(object sender, EventArgs e)
        {
            numberOfTokens -= 250;

            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_tokens", numberOfTokens);
            LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_trumpet_unlocked", true);

            NumberOfTokens.Text = numberOfTokens.ToString();

            Trumpet.IsEnabled = true;

            UnlockTrumpet.IsVisible = false;

            TrumpetLabel.IsVisible = true;

            UpdateButtonsAfterPurchase();
        }


        /// <summary>
        /// Same sequence with a price of 400. For example, 450 tokens leave 50 after this purchase,
        /// which then disables every remaining unlock button.
        /// </summary>
        private void UnlockEuphonium_Clicked(object sender, EventArgs e)
        {
            numberOfTokens -= 400;

            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_tokens", numberOfTokens);
            LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_euphonium_unlocked", true);

            NumberOfTokens.Text = numberOfTokens.ToString();

            Euphonium.IsEnabled = true;

            UnlockEuphonium.IsVisible = false;

            EuphoniumLabel.IsVisible = true;

            UpdateButtonsAfterPurchase();
        }

        /// <summary>
        /// Same sequence with the highest price, 500. An enabled harmonica unlock means every other
        /// price is also affordable before the purchase.
        /// </summary>
        private void UnlockHarmonica_Clicked(object sender, EventArgs e)
        {
            numberOfTokens -= 500;

            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_tokens", numberOfTokens);
            LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_harmonica_unlocked", true);

            NumberOfTokens.Text = numberOfTokens.ToString();

            Harmonica.IsEnabled = true;
            UnlockHarmonica.IsVisible = false;
            HarmonicaLabel.IsVisible = true;

            UpdateButtonsAfterPurchase();
        }



        /// <summary>
        /// Resets all six instrument buttons to ButtonColor so that exactly one highlight remains
        /// after a selection handler applies AccentColor.
        /// </summary>
        private void UnselectAllButtons()
        {
            Piano.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
            Trumpet.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
            Clarinet.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
            Euphonium.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
            Organ.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
            Harmonica.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
        }

        /// <summary>
        /// Each selection handler saves the name first, clears every highlight, then highlights its
        /// own button. They are marked async but contain no await, so they run synchronously.
        /// </summary>
        async void Organ_Clicked(object sender, EventArgs e)
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Organ");

            UnselectAllButtons();
            Organ.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
        }


        async void Harmonica_Clicked(object sender, EventArgs e)
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Harmonica");
            UnselectAllButtons();

            Harmonica.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
        }



        async void Euphonium_Clicked(object sender, EventArgs e)
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Euphonium");
            UnselectAllButtons();
            Euphonium.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
        }


        async void Trumpet_Clicked(object sender, EventArgs e)
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Trumpet");
            UnselectAllButtons();
            Trumpet.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
        }

        async void Clarinet_Clicked(object sender, EventArgs e)
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Clarinet");
            UnselectAllButtons();
            Clarinet.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
        }

        /// <summary>
        /// Piano needs no unlock, so its button is always usable and "Piano" matches the default
        /// used when nothing is stored.
        /// </summary>
        async void Piano_Clicked(object sender, EventArgs e)
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Piano");
            UnselectAllButtons();
            Piano.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
        }
    }
}
