/*
 * Runs the rounds of one note-recognition game on GamePage. setupLevel enables the note buttons
 * and sets the round count for the current level. StartButton_Clicked picks and plays the first
 * note, and each note button handler disables the buttons and passes its note index to
 * ButtonClicked. ButtonClicked scores the answer, highlights the correct button for two seconds,
 * then either starts the next round through RandomlyChooseNextQuestion and PlayNote or calls
 * GameOver. GameOver stores per-level high scores, unlock flags and a running token total in
 * LocalStorage, fills the results view and swaps it in after a short delay. The fields level,
 * answer, note, score, numberCorrect, numberIncorrect, roundNumber and noteStartTime are shared by
 * all of these.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;

using PerfectPitchPractice.Model;
using PerfectPitchPractice.Logic;
using PerfectPitchPractice.Storage;

namespace PerfectPitchPractice.Pages
{
	public partial class GamePage : ContentPage
	{
		/// <summary>
		/// The if blocks are not exclusive and run in order, so each level enables every button of
		/// the lower levels plus one more, and the last matching block decides numberOfRounds and
		/// Title. For example, level 3 enables C, G, E and B and ends with 8 rounds and "Level 3".
		/// EnableDisableAllButtons repeats these thresholds, so a change here must be made there
		/// too.
		/// </summary>
		private void setupLevel()
		{
			// for any level, C and G are always available
			CButton.IsEnabled = true;
			GButton.IsEnabled = true;

			numberOfRounds = 5;
			Title = "Level 1";
			if (level > 1)
			{
				EButton.IsEnabled = true;
				numberOfRounds = 6;
				Title = "Level 2";
			}
			if (level > 2)
			{
				BButton.IsEnabled = true;
				numberOfRounds = 8;
				Title = "Level 3";
			}
			if (level > 3)
			{
				FButton.IsEnabled = true;
				numberOfRounds = 10;
				Title = "Level 4";
			}
			if (level > 4)
			{
				DButton.IsEnabled = true;
				numberOfRounds = 12;
				Title = "Level 5";
			}
			if (level > 5)
			{
				AButton.IsEnabled = true;
				numberOfRounds = 14;
				Title = "Level 6";
			}
			if (level > 6)
			{
				BbButton.IsEnabled = true;
				numberOfRounds = 16;
				Title = "Level 7";
			}
			if (level > 7)
			{
				FsButton.IsEnabled = true;
				numberOfRounds = 18;
				Title = "Level 8";
			}
			if (level > 8)
			{
				EbButton.IsEnabled = true;
				numberOfRounds = 18;
				Title = "Level 9";
			}
			if (level > 9)
			{
				CsButton.IsEnabled = true;
				numberOfRounds = 18;
				Title = "Level 10";
			}
			if (level > 10)
			{
				AbButton.IsEnabled = true;
				numberOfRounds = 20;
				Title = "Level 11";
			}
			// Level 12 adds no button, because the level > 10 block has already enabled all
			// twelve, so this block only sets the title.
			if (level == 12)
			{
				numberOfRounds = 20;
				Title = "Level 12";
			}
		}

		/// <summary>
		/// Called by ButtonClicked after the last round's two-second pause. The ad is shown first,
		/// then storage is updated, then the result labels are filled, and the view switch comes
		/// last and is delayed.
		/// </summary>
		private void GameOver()
		{
			MarcTron.Plugin.CrossMTAdmob.Current.ShowInterstitial();

			// update high score, if necessary
			string key = "selnerel_perfect_pitch_practice_level_" + level.ToString();
			// High scores are kept per level under a key ending in the level number, and a missing
			// key reads as 0. Because the comparison is strict, a tie keeps the stored score and
			// shows "Level Complete".
			int oldHighscore = LocalStorage.GetValueInt(key, 0);
			if (score > oldHighscore)
			{
				LocalStorage.SetValueInt(key, score);
				GameOverGreeting.Text = "You beat your high score!";
			}
			else
			{
				GameOverGreeting.Text = "Level Complete";
			}

			// DETERMINE IF THE NEXT LEVEL IS UNLOCKED
			string message = "";
			// message ends as "unlocked" when this game passed and the next level's flag was still
			// unset. It ends as "locked" when the game failed and the flag is still unset, and as
			// "nothing" when the flag was already set. Level 12 matches no branch, so message
			// stays empty and no unlock text is shown.
			int minimumCorrectToPass = 3;
			// in picking the minimumCorrectToPass, remember that
			// at higher levels you're going to spew tokens like crazy
			// because a ton are dispensed for getting several questions right,
			// regardless of what the level was at

			if (level == 1)
			{
				// Each threshold pairs with setupLevel's round count: 3 of 5 here, rising to 18 of
				// 20 at level 11. The flag is only ever set to true, so a poor game never re-locks
				// a level that is already open.
				minimumCorrectToPass = 3;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_2_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_2_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_2_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 2)
			{
				minimumCorrectToPass = 4;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_3_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_3_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_3_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 3)
			{
				minimumCorrectToPass = 6;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_4_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_4_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_4_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 4)
			{
				minimumCorrectToPass = 7;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_5_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_5_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_5_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 5)
			{
				minimumCorrectToPass = 9;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_6_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_6_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_6_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 6)
			{
				minimumCorrectToPass = 11;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_7_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_7_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_7_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 7)
			{
				minimumCorrectToPass = 13;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_8_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_8_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_8_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 8)
			{
				minimumCorrectToPass = 15;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_9_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_9_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_9_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 9)
			{
				minimumCorrectToPass = 15;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_10_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_10_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_10_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 10)
			{
				minimumCorrectToPass = 15;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_11_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_11_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_11_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			else if (level == 11)
			{
				minimumCorrectToPass = 18;
				if (numberCorrect >= minimumCorrectToPass)
				{
					if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_12_unlocked", false))
					{
						LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_12_unlocked", true);
						message = "unlocked";
					}
					else
					{
						message = "nothing";
					}
				}
				else if (!LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_12_unlocked", false))
				{
					message = "locked";
				}
				else
				{
					message = "nothing";
				}
			}
			// END OF DETERMINING IF THE NEXT LEVEL IS UNLOCKED

			GameOverScore.Text = score.ToString();
			// The total is the number of answers actually counted, not numberOfRounds.
			GameOverPortionCorrect.Text = numberCorrect.ToString() + " out of " + (numberCorrect + numberIncorrect).ToString();
			if (message == "unlocked")
			{
				GameOverMessage.IsVisible = true;
				// nextLevel is checked for null before it is enabled.
				if (nextLevel != null)
				{
					nextLevel.IsEnabled = true;
				}
			}
			else if (message == "locked")
			{
				GameOverMessage.IsVisible = true;
				GameOverMessage.Text = "You must correctly answer at least";
				// For example, failing level 3 after 8 answers shows "6 of the 8".
				PortionMessage.Text = minimumCorrectToPass.ToString() + " of the " + (numberCorrect + numberIncorrect).ToString();
				GameOverMessage2.Text = "to unlock the next level";
			}


			// TOKENS
			int oldNumberOfTokens = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_tokens", 0);

			// update token count
			int tokenIncrement = (int)(score / 1000 * Math.Sqrt(level));

			// score / 1000 is integer division and happens before the multiply, and the cast
			// truncates the result. For example, score 2500 at level 3 gives 2 * 1.732 = 3.46,
			// truncated to 3, plus 1 for at least one correct answer, so 4. A score under 1000
			// earns only the bonus token.
			if (numberCorrect >= 1)
			{
				tokenIncrement += 1; // make it larger if they got at least 1 thing right
			}

			// The label shows only this game's increment, while storage receives the new running
			// total.
			GameOverNumberOfTokens.Text = tokenIncrement.ToString();
			int newNumberOfTokens = oldNumberOfTokens + tokenIncrement;
			// add tokens incrementally regardless of your highscore
			LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_tokens", newNumberOfTokens);

			// WaitToShowEndGame is async void, so this call returns at once and the view switch
			// happens later.
			WaitToShowEndGame();
		}
		/// <summary>
		/// Waits 500 ms before hiding GameView and showing GameOverView. GameOver cannot await it
		/// because it returns void.
		/// </summary>
		private async void WaitToShowEndGame()
		{
			await Task.Delay(500);
			GameView.IsVisible = false;
			GameOverView.IsVisible = true;
		}

		/// <summary>
		/// Resets all twelve buttons, including disabled ones, to the shared ButtonColor resource.
		/// This clears both the green set by MarkCorrectAnswer and the red that ButtonClicked sets
		/// on a wrong pick.
		/// </summary>
		private void UnmarkAnswers()
		{
			CButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			CsButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			DButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			EbButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			EButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			FButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			FsButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			GButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			AbButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			AButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			BbButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
			BButton.BackgroundColor = (Color)Application.Current.Resources["ButtonColor"];
		}
		/// <summary>
		/// Toggles only the buttons the current level unlocks, using the same thresholds as
		/// setupLevel. Locked notes therefore stay disabled when the buttons are re-enabled for a
		/// new round.
		/// </summary>
		private void EnableDisableAllButtons(bool enable)
		{
			CButton.IsEnabled = enable;
			GButton.IsEnabled = enable;

			if (level > 1)
			{
				EButton.IsEnabled = enable;
			}
			if (level > 2)
			{
				BButton.IsEnabled = enable;
			}
			if (level > 3)
			{
				FButton.IsEnabled = enable;
			}
			if (level > 4)
			{
				DButton.IsEnabled = enable;
			}
			if (level > 5)
			{
				AButton.IsEnabled = enable;
			}
			if (level > 6)
			{
				BbButton.IsEnabled = enable;
			}
			if (level > 7)
			{
				FsButton.IsEnabled = enable;
			}
			if (level > 8)
			{
				EbButton.IsEnabled = enable;
			}
			if (level > 9)
			{
				CsButton.IsEnabled = enable;
			}
			if (level > 10)
			{
				AbButton.IsEnabled = enable;
			}
		}
		/// <summary>
		/// answer indexes run 1 for Cs up to 11 for B, in the button order C, Cs, D, Eb, E, F, Fs,
		/// G, Ab, A, Bb, B. Index 0, which CButton_Clicked sends, falls through to the final line.
		/// </summary>
		private void MarkCorrectAnswer()
		{
			if (answer == 1)
			{
				CsButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 2)
			{
				DButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 3)
			{
				EbButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 4)
			{
				EButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 5)
			{
				FButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 6)
			{
				FsButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 7)
			{
				GButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 8)
			{
				AbButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 9)
			{
				AButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 10)
			{
				BbButton.BackgroundColor = Color.Green;
				return;
			}
			if (answer == 11)
			{
				BButton.BackgroundColor = Color.Green;
				return;
			}
			CButton.BackgroundColor = Color.Green; // if Case 12 or anything else
		}
		/// <summary>
		/// The handler has already disabled the note buttons before calling this, so taps during
		/// the two-second pause cannot register another answer. ReplayButton stays off until
		/// PlayNote finishes the next note.
		/// </summary>
		private async void ButtonClicked(int correctAnswer, Button button)
		{
			ReplayButton.IsEnabled = false; // instead of waiting for them to get the note right
			if (answer == correctAnswer)
			{
				DateTime answerTime = DateTime.Now;
				// Points depend on the time between noteStartTime and this answer. Replays do not
				// reset noteStartTime, so the time still counts from the first play of the note.
				int increment = Calculations.CalculatePoints(noteStartTime, answerTime);
				score += increment;
				Score.Text = score.ToString();

				numberCorrect++;
				CorrectNumber.Text = numberCorrect.ToString();
			}
			else
			{
				// Only the chosen wrong button turns red, and MarkCorrectAnswer then turns the
				// right one green, so the user sees both during the pause.
				button.BackgroundColor = Color.Red;
				numberIncorrect++;
				IncorrectNumber.Text = numberIncorrect.ToString();
			}

			MarkCorrectAnswer();
			await Task.Delay(2000); // pause to let them see which one was correct

			// The game ends on the answer given when roundNumber already equals numberOfRounds.
			if (roundNumber < numberOfRounds)
			{
				UnmarkAnswers();
				EnableDisableAllButtons(true);
				++roundNumber;
				RoundNumber.Text = roundNumber.ToString() + " of " + numberOfRounds.ToString(); // show the user what round they're on
				// RandomlyChooseNextQuestion must run first, because it sets the note field that
				// PlayNote is given here.
				RandomlyChooseNextQuestion();
				PlayNote(note, false);
			}
			else
			{
				GameOver();
			}
		}

		/// <summary>
		/// Replay is blocked until playback ends. Passing replay true keeps the answer timer
		/// running from the first play.
		/// </summary>
		private void ReplayButton_Clicked(object sender, EventArgs e)
		{
			ReplayButton.IsEnabled = false;
			PlayNote(note, true);
		}
		/// <summary>
		/// Swaps the start view for the game view and plays the first note without advancing
		/// roundNumber.
		/// </summary>
		private void StartButton_Clicked(object sender, EventArgs e)
		{
			StartingView.IsVisible = false;
			GameView.IsVisible = true;
			RandomlyChooseNextQuestion();
			PlayNote(note, false);
		}
		/// <summary>
		/// Each handler disables the buttons first, then passes the index that MarkCorrectAnswer
		/// uses for that button.
		/// </summary>
		private void BButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(11, BButton);
		}
		private void BbButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(10, BbButton);
		}
		private void AButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(9, AButton);
		}
		private void AbButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(8, AbButton);
		}
		private void GButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(7, GButton);
		}
		private void FsButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(6, FsButton);
		}
		private void FButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(5, FButton);
		}
		private void EButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(4, EButton);
		}
		private void EbButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(3, EbButton);
		}
		private void DButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(2, DButton);
		}
		private void CsButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(1, CsButton);
		}
		private void CButton_Clicked(object sender, EventArgs e)
		{
			EnableDisableAllButtons(false);
			ButtonClicked(0, CButton);
		}

		/// <summary>
		/// The note is stored first, so a load failure can replace it through
		/// RandomlyChooseNextQuestion before the retry plays this.note. Each call creates its own
		/// player and disposes it after playbackSpeed milliseconds, or at once when its file fails
		/// to load.
		/// </summary>
		private async void PlayNote(Note note, bool replay)
		{
			this.note = note;
			var player = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
			try
			{
				// The file name joins the note name, the octave, instrumentStr and ".mp3".
				player.Load(note.NoteName.ToString() + note.Octave.ToString() + instrumentStr + ".mp3");
			}
			catch (Exception)
			{
				player.Dispose();
				// a sound file could not be loaded, so pick another note instead
				RandomlyChooseNextQuestion();
				// The retry plays whichever note RandomlyChooseNextQuestion stored, with replay
				// false, so noteStartTime is set for the new note.
				PlayNote(this.note, false);
				return;
			}

			player.Play();
			// Only a first play starts the timer that ButtonClicked uses for scoring.
			if (!replay)
			{
				noteStartTime = DateTime.Now; // grab the time the note started playing so we can know how far into the round they answered the question.
				// higher score will then be generated as they answer the question sooner
			}
			// Each note sounds for playbackSpeed milliseconds and is then stopped and disposed, so
			// a longer file is cut short.
			await Task.Delay(playbackSpeed);
			player.Stop();
			player.Dispose();
			// Replay is re-enabled only after playback, which also restores it after ButtonClicked
			// disabled it for the round.
			ReplayButton.IsEnabled = true;
		}
	}
}
