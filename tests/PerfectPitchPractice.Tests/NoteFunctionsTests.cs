/*
 * Checks the note arithmetic: numbering notes and back, shifting by semitones across octaves,
 * drawing random notes within each instrument's range, and parsing instrument names.
 */
using System;
using PerfectPitchPractice.Logic;
using PerfectPitchPractice.Model;
using Xunit;

namespace PerfectPitchPractice.Tests
{
    public class NoteFunctionsTests
    {
        static Note N(NoteName name, int octave) => new Note { NoteName = name, Octave = octave };

        /// <summary>
        /// Octaves change at C, not A: B3 is 39 and C4 is 40, with A4 at 49 as in the usual 88-key
        /// piano numbering, and Ab4 one below it.
        /// </summary>
        [Theory]
        [InlineData(NoteName.B, 3, 39)]
        [InlineData(NoteName.C, 4, 40)]
        [InlineData(NoteName.A, 4, 49)]
        [InlineData(NoteName.Ab, 4, 48)]
        public void NoteToNumberAndBackRoundTripAcrossTheOctaveChangeAtC(NoteName name, int octave, int number)
        {
            Assert.Equal(number, NoteFunctions.NoteToNumber(N(name, octave)));
            Note back = NoteFunctions.NumberToNote(number);
            Assert.Equal((name, octave), (back.NoteName, back.Octave));
        }

        [Fact]
        public void ChangeIntervalCrossesTheOctaveAtCBothWays()
        {
            // A3 plus three semitones lands on C4, in the next octave; Cs4 minus two lands on B3,
            // in the one below.
            Note up = NoteFunctions.ChangeInterval(N(NoteName.A, 3), 3);
            Assert.Equal((NoteName.C, 4), (up.NoteName, up.Octave));
            Note down = NoteFunctions.ChangeInterval(N(NoteName.Cs, 4), -2);
            Assert.Equal((NoteName.B, 3), (down.NoteName, down.Octave));
        }

        [Theory]
        [InlineData(Instrument.Piano, NoteName.D, 1, NoteName.C, 8)]
        [InlineData(Instrument.Trumpet, NoteName.E, 3, NoteName.F, 6)]
        [InlineData(Instrument.Clarinet, NoteName.D, 3, NoteName.F, 6)]
        [InlineData(Instrument.Euphonium, NoteName.B, 0, NoteName.F, 5)]
        [InlineData(Instrument.Harmonica, NoteName.C, 4, NoteName.Cs, 7)]
        [InlineData(Instrument.Organ, NoteName.A, 1, NoteName.G, 6)]
        public void RandomNoteStaysWithinTheRangeAndReachesBothEnds(Instrument instrument,
            NoteName lowName, int lowOctave, NoteName highName, int highOctave)
        {
            int low = NoteFunctions.NoteToNumber(N(lowName, lowOctave));
            int high = NoteFunctions.NoteToNumber(N(highName, highOctave));
            // Random(1) fixes the sequence, so the 5000 draws repeat each run; their smallest and
            // largest must equal the range ends exactly, so both ends are reached and no draw
            // falls outside.
            var random = new Random(1);
            int min = int.MaxValue, max = int.MinValue;
            for (int i = 0; i < 5000; i++)
            {
                int n = NoteFunctions.NoteToNumber(NoteFunctions.RandomNote(instrument, random));
                min = Math.Min(min, n);
                max = Math.Max(max, n);
            }
            Assert.Equal((low, high), (min, max));
        }

        [Fact]
        public void StringToInstrumentFallsBackToPiano()
        {
            // The match is case-sensitive: "organ" and unknown names both give Piano.
            Assert.Equal(Instrument.Organ, NoteFunctions.StringToInstrument("Organ"));
            Assert.Equal(Instrument.Piano, NoteFunctions.StringToInstrument("Saxophone"));
            Assert.Equal(Instrument.Piano, NoteFunctions.StringToInstrument("organ"));
        }
    }
}
