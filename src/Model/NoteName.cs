/*
 * Twelve note names starting from A, so A has value zero.
 */
namespace PerfectPitchPractice.Model
{
    public enum NoteName { A, Bb, B, C, Cs, D, Eb, E, F, Fs, G, Ab };
}
