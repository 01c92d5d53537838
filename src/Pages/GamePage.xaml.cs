/*
 * Runs one level of a note-recognition game page. The constructor reads the chosen instrument and
 * the playback speed from LocalStorage, sets up the level and shows the round counter. It then
 * wires a handler to Start, Replay, Continue and each of the twelve note buttons, and starts a
 * fixed two-second wait that enables Start. RandomlyChooseNextQuestion picks the next question: it
 * writes the pitch into the shared note field and a number for it into answer, on the scale the
 * final branch uses, where C is 0 and B is 11. Levels 1 to 11 draw from a growing set of offsets
 * above a C whose octave depends on the instrument, and they refuse the same draw three times
 * running; any other level takes a note from NoteFunctions.RandomNote.
 */
using System;
using System.Threading.Tasks;
using PerfectPitchPractice.Logic;
using PerfectPitchPractice.Model;
using PerfectPitchPractice.Storage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PerfectPitchPractice.Pages
{
    public partial class GamePage : ContentPage
    {
        /// <summary>
        /// Chooses the question set in RandomlyChooseNextQuestion. Values 1 to 11 each have a fixed
        /// list of offsets, and any other value, including 0 or a negative number, falls through to
        /// a fully random note.
        /// </summary>
        int level;
        Button nextLevel;
        /// <summary>
        /// Parsed from instrumentStr in the constructor. It sets the octave of the root C for
        /// levels 1 to 11 and is handed to RandomNote for every other level.
        /// </summary>
        Instrument instrument;
        /// <summary>
        /// The raw stored name, kept alongside the parsed instrument value.
        /// </summary>
        string instrumentStr;
        // Note length in milliseconds.
        int playbackSpeed;
        /// <summary>
        /// One Random instance serves the whole page. Every draw in RandomlyChooseNextQuestion uses
        /// it, and the same instance is passed to RandomNote, so all questions come from a single
        /// sequence.
        /// </summary>
        Random random = new Random();
        /// <summary>
        /// Created once and then changed in place: each question overwrites its NoteName and Octave
        /// rather than assigning a new Note. Any code holding this reference therefore sees the
        /// current question.
        /// </summary>
        Note note = new Note();
        /// <summary>
        /// Number of the current question on the 0 to 11 scale. For levels 1 to 11 it is the offset
        /// that was added to the root C. For other levels it is derived back from the random note's
        /// name, where C# is 1, D is 2, and so on up to B at 11.
        /// </summary>
        int answer;
        /// <summary>
        /// Index drawn for the previous question, not a semitone value. For level 5, for example,
        /// index 1 means answer 2. It starts at the int default of 0, so a first draw of 0 counts
        /// as a repeat of it.
        /// </summary>
        int lastNote;
        /// <summary>
        /// Length of the current run of identical indices, including the draw just made. It starts
        /// at 0, so a first draw that matches lastNote raises it only to 1.
        /// </summary>
        int numberOfSameQuestions;
        /// <summary>
        /// Read by the constructor for the round label. Nothing in this constructor assigns it
        /// directly.
        /// </summary>
        int numberOfRounds;
        /// <summary>
        /// Set to 1 in the constructor before the label is built.
        /// </summary>
        int roundNumber;
        int score;
        int numberCorrect;
        int numberIncorrect;
        DateTime noteStartTime;

        /// <summary>
        /// Builds the page for one level. playbackSpeed ends up as whole tenths times 100: the
        /// default 15 gives 1500 ms, and a stored 12.7 is first cut to 12 by the int cast and then
        /// becomes 1200 ms.
        /// </summary>
        public GamePage(int level, Button nextLevel)
        {
            // Must come before any access to StartButton, RoundNumber or the note buttons, since
            // those controls are created by InitializeComponent.
            InitializeComponent();

            this.level = level;
            this.nextLevel = nextLevel;
            // Falls back to "Piano" when nothing is stored under this key. The resulting string is
            // then turned into an Instrument.
            instrumentStr = LocalStorage.GetValue("selnerel_perfect_pitch_practice_instrument", "Piano");
            instrument = NoteFunctions.StringToInstrument(instrumentStr);
            // Stored in tenths of a second and cut to whole tenths, as SettingsPage shows it.
            playbackSpeed = (int)LocalStorage.GetValueDouble("selnerel_perfect_pitch_practice_playback_speed", 15) * 100;

            // Runs before the round label is written because that label reads numberOfRounds.
            // Moving it after the label line would show the value numberOfRounds had before
            // setupLevel.
            setupLevel();
            roundNumber = 1;
            // Shows the position as "1 of N", for example "1 of 10" when numberOfRounds is 10.
            RoundNumber.Text = roundNumber.ToString() + " of " + numberOfRounds.ToString();

            // Each button gets exactly one handler, attached once here. Attaching again elsewhere
            // would make a single tap run the handler twice.
            StartButton.Clicked += StartButton_Clicked;
            ReplayButton.Clicked += ReplayButton_Clicked;
            // The twelve note buttons are wired in chromatic order, C, C#, D, Eb, E, F, F#, G, Ab,
            // A, Bb and B, which is the same order as answer values 0 to 11 in the final branch of
            // RandomlyChooseNextQuestion.
            CButton.Clicked += CButton_Clicked;
            CsButton.Clicked += CsButton_Clicked;
            DButton.Clicked += DButton_Clicked;
            EbButton.Clicked += EbButton_Clicked;
            EButton.Clicked += EButton_Clicked;
            FButton.Clicked += FButton_Clicked;
            FsButton.Clicked += FsButton_Clicked;
            GButton.Clicked += GButton_Clicked;
            AbButton.Clicked += AbButton_Clicked;
            AButton.Clicked += AButton_Clicked;
            BbButton.Clicked += BbButton_Clicked;
            BButton.Clicked += BButton_Clicked;
            // Leaves the page by popping it off the navigation stack. The lambda discards the Task
            // that PopAsync returns.
            ContinueButton.Clicked += (s, e) => Navigation.PopAsync();

            // Called without await, so the constructor returns at once while the two-second wait
            // runs on its own.
            WaitForAdToLoad();
        }

        /// <summary>
        /// Sets note and answer for one question. Levels 1 to 11 each map a random index to a fixed
        /// offset above a C root and block a third identical index in a row. Every other level
        /// takes a random note and derives answer from its name. The level branches differ only in
        /// how many indices they draw from and which offsets those indices stand for.
        /// </summary>
        private void RandomlyChooseNextQuestion()
        {
            // The root is always C; only its octave varies with the instrument.
            Note root = new Note();
            root.NoteName = NoteName.C;
            // Euphonium puts the root in octave 3 and Harmonica in octave 5. Every other
            // instrument, including the default Piano, uses octave 4.
            if (instrument == Instrument.Euphonium)
            {
                root.Octave = 3;
            }
            else if (instrument == Instrument.Harmonica)
            {
                root.Octave = 5;
            }
            else
            {
                root.Octave = 4;
            }
            // Level 1 has two choices, answer 0 or 7, which the final branch's scale names C and
            // G.
            if (level == 1)
            {
                // Repeat guard, the same in every level. Each draw is compared with lastNote, the
                // index of the previous question. A match lengthens the run and a miss resets it
                // to 1. The loop redraws while the run is 3 or more. Trace: lastNote 0, run 2,
                // draw 0 gives run 3 and a redraw; draw 0 again gives run 4 and another redraw;
                // draw 1 resets the run to 1 and is kept.
                int index;
                do
                {
                    // Next excludes its upper bound, so this yields only 0 or 1. With two choices,
                    // a third question after two equal ones must be the other index.
                    index = random.Next(0, 2);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                // Updated only after the loop accepts a draw, so rejected redraws are always
                // compared with the previous question rather than with each other.
                lastNote = index;
                // Index 0 maps to offset 0, which leaves the note at the root C itself.
                if (index == 0)
                {
                    answer = 0;
                    // ChangeInterval receives the result of DeepCopyNote rather than root, and
                    // answer doubles as the number of steps it applies.
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    // Only name and octave are copied into the shared note, so note stays the same
                    // object across questions.
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    // The other level 1 choice, 7 steps above the root, numbered 7 on the answer
                    // scale.
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 2)
            {
                // Level 2 adds offset 4 between the two from level 1, giving 0, 4 and 7.
                int index;
                do
                {
                    // Three indices, 0 to 2. The repeat guard works as in level 1.
                    index = random.Next(0, 3);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    // Index 1 is offset 4, which the final branch's scale names E.
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 3)
            {
                // Level 3 adds offset 11, giving 0, 4, 7 and 11.
                int index;
                do
                {
                    // Four indices, 0 to 3. Index 3 is offset 11.
                    index = random.Next(0, 4);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 4)
            {
                // Level 4 adds offset 5, giving 0, 4, 5, 7 and 11. Because 5 is inserted in the
                // middle, the same index means a different offset here than in level 3: index 2 is
                // 5 rather than 7.
                int index;
                do
                {
                    // Five indices, 0 to 4. Because lastNote holds an index, the guard compares
                    // positions in this list, not offsets.
                    index = random.Next(0, 5);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    // Index 2 is offset 5, which the final branch's scale names F.
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 5)
            {
                // Level 5 adds offset 2, giving 0, 2, 4, 5, 7 and 11.
                int index;
                do
                {
                    // Six indices, 0 to 5. Index 5 is offset 11.
                    index = random.Next(0, 6);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    // Index 1 is offset 2, which the final branch's scale names D.
                    answer = 2;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 4)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 6)
            {
                // Level 6 adds offset 9, giving 0, 2, 4, 5, 7, 9 and 11, the seven values of the C
                // major scale on the answer numbering.
                int index;
                do
                {
                    // Seven indices, 0 to 6. Index 5 is offset 9 and index 6 is offset 11.
                    index = random.Next(0, 7);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    answer = 2;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 4)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 5)
                {
                    answer = 9;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 7)
            {
                // Level 7 adds offset 10, giving 0, 2, 4, 5, 7, 9, 10 and 11.
                int index;
                do
                {
                    // Eight indices, 0 to 7. Index 6 is offset 10, which the final branch's scale
                    // names Bb.
                    index = random.Next(0, 8);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    answer = 2;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 4)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 5)
                {
                    answer = 9;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 6)
                {
                    answer = 10;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 8)
            {
                // Level 8 adds offset 6, giving 0, 2, 4, 5, 6, 7, 9, 10 and 11. From index 4 up,
                // every offset shifts one place compared with level 7.
                int index;
                do
                {
                    // Nine indices, 0 to 8. Index 4 is offset 6, which the final branch's scale
                    // names F#.
                    index = random.Next(0, 9);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    answer = 2;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 4)
                {
                    answer = 6;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 5)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 6)
                {
                    answer = 9;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 7)
                {
                    answer = 10;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 9)
            {
                // Level 9 adds offset 3, giving ten values: 0, 2, 3, 4, 5, 6, 7, 9, 10 and 11.
                // Only 1 and 8 are still left out.
                int index;
                do
                {
                    // Ten indices, 0 to 9. Index 2 is offset 3, which the final branch's scale
                    // names Eb.
                    index = random.Next(0, 10);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    answer = 2;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 3;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 4)
                {
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 5)
                {
                    answer = 6;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 6)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 7)
                {
                    answer = 9;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 8)
                {
                    answer = 10;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 10)
            {
                // Level 10 adds offset 1, leaving only offset 8 out of the twelve.
                int index;
                do
                {
                    // Eleven indices, 0 to 10. From index 8 on, the index and the offset differ by
                    // one, for example index 8 is offset 9.
                    index = random.Next(0, 11);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    // Index 1 is offset 1, which the final branch's scale names C#.
                    answer = 1;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 2;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 3;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 4)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 5)
                {
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 6)
                {
                    answer = 6;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 7)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 8)
                {
                    answer = 9;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 9)
                {
                    answer = 10;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else if (level == 11)
            {
                // Level 11 covers all twelve offsets, so here the index and answer are always
                // equal.
                int index;
                do
                {
                    // Twelve indices, 0 to 11. With this many choices the repeat guard rarely
                    // forces a redraw.
                    index = random.Next(0, 12);
                    if (index == lastNote)
                    {
                        numberOfSameQuestions += 1;
                    }
                    else
                    {
                        numberOfSameQuestions = 1;
                    }
                } while (numberOfSameQuestions >= 3);
                lastNote = index;
                if (index == 0)
                {
                    answer = 0;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 1)
                {
                    answer = 1;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 2)
                {
                    answer = 2;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 3)
                {
                    answer = 3;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 4)
                {
                    answer = 4;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 5)
                {
                    answer = 5;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 6)
                {
                    answer = 6;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 7)
                {
                    answer = 7;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 8)
                {
                    // Offset 8, which the final branch's scale names Ab, appears only at this
                    // level.
                    answer = 8;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 9)
                {
                    answer = 9;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else if (index == 10)
                {
                    answer = 10;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
                else
                {
                    answer = 11;
                    Note anotherNote = NoteFunctions.ChangeInterval(NoteFunctions.DeepCopyNote(root), answer);
                    note.NoteName = anotherNote.NoteName;
                    note.Octave = anotherNote.Octave;
                }
            }
            else
            {
                // Levels outside 1 to 11 take their pitch and octave from RandomNote with the
                // page's instrument and shared Random. lastNote and numberOfSameQuestions are
                // neither read nor changed here, so repeats are not limited on this path.
                Note newNote = NoteFunctions.RandomNote(instrument, random);
                note.NoteName = newNote.NoteName;
                note.Octave = newNote.Octave;
                // Starts at 0 so that C, which the chain below never tests, and any name the chain
                // does not list both end as 0.
                answer = 0;
                // Turns the note name into its number, rising by one per name from C# at 1 to B at
                // 11. This gives the same numbering the twelve buttons are wired in.
                if (note.NoteName == NoteName.Cs)
                {
                    answer = 1;
                }
                else if (note.NoteName == NoteName.D)
                {
                    answer = 2;
                }
                else if (note.NoteName == NoteName.Eb)
                {
                    answer = 3;
                }
                else if (note.NoteName == NoteName.E)
                {
                    answer = 4;
                }
                else if (note.NoteName == NoteName.F)
                {
                    answer = 5;
                }
                else if (note.NoteName == NoteName.Fs)
                {
                    answer = 6;
                }
                else if (note.NoteName == NoteName.G)
                {
                    answer = 7;
                }
                else if (note.NoteName == NoteName.Ab)
                {
                    answer = 8;
                }
                else if (note.NoteName == NoteName.A)
                {
                    answer = 9;
                }
                else if (note.NoteName == NoteName.Bb)
                {
                    answer = 10;
                }
                else if (note.NoteName == NoteName.B)
                {
                    answer = 11;
                }
            }
        }

        /// <summary>
        /// Async void with no caller awaiting it. After a fixed 2000 ms it turns off the Loading
        /// indicator and enables StartButton. The wait does not depend on any other state in this
        /// page.
        /// </summary>
        private async void WaitForAdToLoad()
        {
            // The delay runs without blocking, so the page can appear and respond while it counts
            // down.
            await Task.Delay(2000);
            // The spinner stops only after the full delay has passed.
            Loading.IsRunning = false;
            // Start becomes usable only at this point, so a round cannot be started from this page
            // before the two seconds are up, unless the control was already enabled elsewhere.
            StartButton.IsEnabled = true;
        }
    }
}
