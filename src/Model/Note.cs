/*
 * Holds a mutable pitch as a note name plus octave number.
 */
namespace PerfectPitchPractice.Model
{
    public class Note
    {
        public NoteName NoteName;
        public int Octave;
    }
}
