/*
 * Scores a timed answer from the gap between start and finish: shorter gaps earn more points, in
 * bands of elapsed milliseconds.
 */
using System;

namespace PerfectPitchPractice.Logic
{
    public class Calculations
    {        
        public Calculations()
        {
        }

        public static int CalculatePoints(DateTime start, DateTime finish)
        {
            TimeSpan totalDifference = finish - start;
            int thePoints;
            // Each band subtracts a truncated share of the elapsed milliseconds from its base, so
            // scores fall from 1000 at zero to 1 at 99000. For example, 3000 ms falls in the
            // second band and gives 800 - 300 = 500. A finish earlier than start lands in the
            // first band and scores more than 1000.
            if (totalDifference.TotalMilliseconds <= 1000)
            {
                thePoints = 1000 - (int)(totalDifference.TotalMilliseconds / 5.0);
            }
            else if (totalDifference.TotalMilliseconds <= 5000)
            {
                thePoints = 800 - (int)(totalDifference.TotalMilliseconds / 10.0);
            }
            else if (totalDifference.TotalMilliseconds <= 10000)
            {
                thePoints = 400 - (int)(totalDifference.TotalMilliseconds / 50.0);
            }
            else if (totalDifference.TotalMilliseconds <= 20000)
            {
                thePoints = 300 - (int)(totalDifference.TotalMilliseconds / 100.0);
            }
            else if (totalDifference.TotalMilliseconds <= 60000)
            {
                thePoints = 200 - (int)(totalDifference.TotalMilliseconds / 400.0);
            }
            else if (totalDifference.TotalMilliseconds <= 99000)
            {
                thePoints = 100 - (int)(totalDifference.TotalMilliseconds/1000.0);
            }
            else
            {
                thePoints = 1;
            }
                return thePoints;

        }
    }
}
