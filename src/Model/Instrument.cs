/*
 * Six instrument choices as enum values, numbered from zero in order.
 */
namespace PerfectPitchPractice.Model
{
    public enum Instrument{Piano, Clarinet, Trumpet, Euphonium, Harmonica, Organ};
}
