namespace PerfectPitchPractice.Pages
{
    public partial class GamePage
    {
    }
}
