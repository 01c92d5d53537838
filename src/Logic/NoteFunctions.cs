/*
 * Moves notes around a twelve-name chromatic cycle in which the octave number rises between B and
 * C. It also converts between notes and integers, where each semitone adds one and each octave
 * adds twelve. The half-step methods change the Note passed in and return that same object, so
 * ChangeInterval, which is built on them, alters its caller's note unless it is given a copy from
 * DeepCopyNote. RandomNote turns an instrument's lower and upper notes into numbers, draws a
 * number between them and turns it back into a note. StringToInstrument maps a display name onto
 * the Instrument that RandomNote expects.
 */
using System;
using PerfectPitchPractice.Model;

namespace PerfectPitchPractice.Logic
{
    public class NoteFunctions
    {

        // help from: https://www.hackingnote.com/en/versus/mutable-vs-immutable/
        public NoteFunctions()
        {

        }

        /// <summary>
        /// Advances the name one semitone in place. Only the B to C step raises Octave, which
        /// matches how NoteToNumber and NumberToNote start each octave at C. A name outside these
        /// twelve is returned unchanged.
        /// </summary>
        public static Note UpOneHalfStep(Note note)
        {
            if (note.NoteName == NoteName.A)
            {
                note.NoteName = NoteName.Bb;
            }
            else if (note.NoteName == NoteName.Bb)
            {
                note.NoteName = NoteName.B;
            }
            else if (note.NoteName == NoteName.B)
            {
                note.NoteName = NoteName.C;
                note.Octave++;
            }
            else if (note.NoteName == NoteName.C)
            {
                note.NoteName = NoteName.Cs;
            }
            else if (note.NoteName == NoteName.Cs)
            {
                note.NoteName = NoteName.D;
            }
            else if (note.NoteName == NoteName.D)
            {
                note.NoteName = NoteName.Eb;
            }
            else if (note.NoteName == NoteName.Eb)
            {
                note.NoteName = NoteName.E;
            }
            else if (note.NoteName == NoteName.E)
            {
                note.NoteName = NoteName.F;
            }
            else if (note.NoteName == NoteName.F)
            {
                note.NoteName = NoteName.Fs;
            }
            else if (note.NoteName == NoteName.Fs)
            {
                note.NoteName = NoteName.G;
            }
            else if (note.NoteName == NoteName.G)
            {
                note.NoteName = NoteName.Ab;
            }
            else if (note.NoteName == NoteName.Ab)
            {
                note.NoteName = NoteName.A;
            }
            return note;
        }

        /// <summary>
        /// Mirrors UpOneHalfStep: it moves the name down one semitone in place and lowers Octave
        /// only on the C to B step, so B3 goes to Bb3 and C4 goes to B3.
        /// </summary>
        public static Note DownOneHalfStep(Note note)
        {

            if (note.NoteName == NoteName.A)
            {
                note.NoteName = NoteName.Ab;
            }
            else if (note.NoteName == NoteName.Bb) // steps go back here, backwards through the list
            {
                note.NoteName = NoteName.A;
            }
            else if (note.NoteName == NoteName.B)
            {
                note.NoteName = NoteName.Bb;
            }
            else if (note.NoteName == NoteName.C)
            {
                note.NoteName = NoteName.B;
                note.Octave--;
            }
            else if (note.NoteName == NoteName.Cs)
            {
                note.NoteName = NoteName.C;
            }
            else if (note.NoteName == NoteName.D)
            {
                note.NoteName = NoteName.Cs;
            }
            else if (note.NoteName == NoteName.Eb)
            {
                note.NoteName = NoteName.D;
            }
            else if (note.NoteName == NoteName.E)
            {
                note.NoteName = NoteName.Eb;
            }
            else if (note.NoteName == NoteName.F)
            {
                note.NoteName = NoteName.E;
            }
            else if (note.NoteName == NoteName.Fs)
            {
                note.NoteName = NoteName.F;
            }
            else if (note.NoteName == NoteName.G)
            {
                note.NoteName = NoteName.Fs;
            }
            else if (note.NoteName == NoteName.Ab)
            {
                note.NoteName = NoteName.G;
            }
            return note;
        }

        // help from: https://www.hackingnote.com/en/versus/mutable-vs-immutable/ and
        // https://www.dotnetperls.com/clone-immutable-net
        public static Note ChangeInterval(Note note, int difference)
        {
            // Each pass calls UpOneHalfStep, which edits the same Note, so the loop works on the
            // caller's object. A difference of zero skips both loops and returns the note
            // untouched. For example, E4 with +3 becomes F4, then Fs4, then G4.
            while(difference > 0)
            {
                note = UpOneHalfStep(note);
                difference--;
            }

            // Negative differences walk downward the same way, so A4 with -2 becomes Ab4 and then
            // G4.
            while (difference < 0)
            {
                note = DownOneHalfStep(note);
                difference++;
            }

            return note;
        }

        // help from: https://www.dotnetperls.com/clone-immutable-net
        public static Note DeepCopyNote(Note n)
        {
            // Builds a fresh Note with the same two values, so stepping the copy leaves n as it
            // was.
            var newNote = new Note()
            {
                NoteName = n.NoteName,
                Octave = n.Octave
            };
            return newNote;
        }

        public static int NoteToNumber(Note note)
        {
            // Starts at 1, the value for A, which has no branch of its own. Offsets count
            // semitones from Ab, and C through G take negative values because the octave number
            // changes at C, which comes before A.
            int number = 1;
            // assignments are in terms of x - 1
            if (note.NoteName == NoteName.Ab)
                number = 0;
            else if (note.NoteName == NoteName.G)
                number = -1;
            else if (note.NoteName == NoteName.Fs)
                number = -2;

            else if (note.NoteName == NoteName.F)
                number = -3;

            else if (note.NoteName == NoteName.E)
                number = -4;

            else if (note.NoteName == NoteName.Eb)
                number = -5;

            else if (note.NoteName == NoteName.D)
                number = -6;

            else if (note.NoteName == NoteName.Cs)
                number = -7;

            else if (note.NoteName == NoteName.C)
                number = -8;

            else if (note.NoteName == NoteName.B) // more backwards
                number = 3;

            else if (note.NoteName == NoteName.Bb)
                number = 2;

            // Each octave adds twelve, so A0 is 1, C4 is -8 + 48 = 40, A4 is 1 + 48 = 49 and C8 is
            // -8 + 96 = 88.
            number += note.Octave * 12;

            return number;
        }

        // help from: https://stackoverflow.com/questions/12463509/whats-the-remainder-after-dividing-10-by-3-and-16-by-4#:~:text=10%20div%203%20%3D%203%20with%20remainder,16div4%3D4%20with%20remainder%200mathematically%20it%27s%20shortened%3A10mod3%3D1%2016mod4%3D0.
        public static Note NumberToNote(int number)
        {
            Note note = new Note();
            // Adding 8 moves the octave boundary to C: 51 (B4) gives 59 / 12 = 4, while 52 gives
            // 60 / 12 = 5, which is C5.
            note.Octave = (number + 8) / 12;
            // The remainder picks the name, with Ab at 0 and A at 1, undoing NoteToNumber; for
            // example, 40 gives remainder 4, which is C, in octave 4. For negative numbers C#
            // yields a negative remainder, so no branch matches and NoteName keeps its default.
            int remainder = number % 12;
            if (remainder == 0)
                note.NoteName = NoteName.Ab;
            else if (remainder == 1)
                note.NoteName = NoteName.A;
            else if (remainder == 2)
                note.NoteName = NoteName.Bb;
            else if (remainder == 3)
                note.NoteName = NoteName.B;
            else if (remainder == 4)
                note.NoteName = NoteName.C;
            else if (remainder == 5)
                note.NoteName = NoteName.Cs;
            else if (remainder == 6)
                note.NoteName = NoteName.D;
            else if (remainder == 7)
                note.NoteName = NoteName.Eb;
            else if (remainder == 8)
                note.NoteName = NoteName.E;
            else if (remainder == 9)
                note.NoteName = NoteName.F;
            else if (remainder == 10)
                note.NoteName = NoteName.Fs;
            else if (remainder == 11)
                note.NoteName = NoteName.G;

            return note;
        }


        public static Note RandomNote(Instrument instrument, Random random)
        {
            // Both bounds start as default notes, so an instrument not listed below leaves them
            // equal and the draw can only return that one number.
            Note firstNote = new Note();
            Note secondNote = new Note();

            // Each branch sets the lower and upper note of the range the random note is drawn
            // from.
            if (instrument == Instrument.Piano)
            {
                firstNote.NoteName = NoteName.D;
                firstNote.Octave = 1;
                secondNote.NoteName = NoteName.C;
                secondNote.Octave = 8;
            }

            else if (instrument == Instrument.Trumpet)
            {
                firstNote.NoteName = NoteName.E;
                firstNote.Octave = 3;
                secondNote.NoteName = NoteName.F;
                secondNote.Octave = 6;
            }

            else if (instrument == Instrument.Clarinet)
            {
                firstNote.NoteName = NoteName.D;
                firstNote.Octave = 3;
                secondNote.NoteName = NoteName.F;
                secondNote.Octave = 6;
            }

            else if (instrument == Instrument.Euphonium)
            {
                firstNote.NoteName = NoteName.B;
                firstNote.Octave = 0;
                secondNote.NoteName = NoteName.F;
                secondNote.Octave = 5;
            }

            else if (instrument == Instrument.Harmonica)
            {
                firstNote.NoteName = NoteName.C;
                firstNote.Octave = 4;
                secondNote.NoteName = NoteName.Cs;
                secondNote.Octave = 7;
            }

            else if (instrument == Instrument.Organ)
            {
                firstNote.NoteName = NoteName.A;
                firstNote.Octave = 1;
                secondNote.NoteName = NoteName.G;
                secondNote.Octave = 6;
            }

            int firstNum = NoteFunctions.NoteToNumber(firstNote);
            int secondNum = NoteFunctions.NoteToNumber(secondNote);
            // Random.Next excludes its upper bound, hence secondNum + 1, so the top note can be
            // drawn. For Piano, D1 is 6 and C8 is 88, so the result is any number from 6 to 88
            // turned back into a note.
            Note randomNote = NoteFunctions.NumberToNote(random.Next(firstNum, secondNum + 1));
            return randomNote;
        }

        public static Instrument StringToInstrument(string instrumentStr)
        {
            // Piano is the result for any string that matches no branch, including null, different
            // casing and the two empty branches below.
            Instrument instrument = Instrument.Piano;

            if (instrumentStr == "Piano")
            {
                instrument = Instrument.Piano;
            }
            else if (instrumentStr == "Trumpet")
            {
                instrument = Instrument.Trumpet;
            }
            else if (instrumentStr == "Clarinet")
            {
                instrument = Instrument.Clarinet;
            }
            else if (instrumentStr == "Euphonium")
            {
                instrument = Instrument.Euphonium;
            }
            else if (instrumentStr == "Saxophone") // not available yet, stays on the default
            {
            }
            else if (instrumentStr == "Harmonica")
            {
                instrument = Instrument.Harmonica;
            }
            else if (instrumentStr == "Recorder") // not available yet, stays on the default
            {
            }
            else if (instrumentStr == "Organ")
            {
                instrument = Instrument.Organ;
            }

            return instrument;
        }
    }

}
