/*
 * Checks CalculatePoints by answer time, feeding it two DateTimes the given number of milliseconds
 * apart. The cases pin each scoring band: 1000 ms still earns 800 while 1001 drops to 700, and 99
 * s and 200 s both earn 1.
 */
using System;
using PerfectPitchPractice.Logic;
using Xunit;

namespace PerfectPitchPractice.Tests
{
    public class CalculationsTests
    {
        static int Points(double milliseconds)
        {
            var start = new DateTime(2026, 1, 1);
            return Calculations.CalculatePoints(start, start.AddMilliseconds(milliseconds));
        }

        [Theory]
        [InlineData(500, 900)]
        [InlineData(1000, 800)]
        [InlineData(1001, 700)]
        [InlineData(3000, 500)]
        [InlineData(8000, 240)]
        [InlineData(15000, 150)]
        [InlineData(40000, 100)]
        [InlineData(80000, 20)]
        [InlineData(99000, 1)]
        [InlineData(200000, 1)]
        public void EachBandScoresByItsFormula(double milliseconds, int points)
        {
            Assert.Equal(points, Points(milliseconds));
        }

        [Fact]
        public void NoAnswerScoresBelowTheSlowestAnswersPoint()
        {
            // Every half-second time from 60.5 s to 200.5 s must still earn at least one point.
            for (int seconds = 60; seconds <= 200; seconds++)
            {
                Assert.True(Points(seconds * 1000 + 500) >= 1, seconds + " s");
            }
        }
    }
}
