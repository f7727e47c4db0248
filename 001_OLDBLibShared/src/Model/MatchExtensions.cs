/*
 * Classifies a match's state from its finished flag, its goal and result lists and its computed
 * Score. Score uses the goal and result tests to choose how to compute itself, and TableCalculator
 * uses IsRunning to decide whether a match counts as played.
 */
namespace OLDBLib.Shared.Model
{
    public static class MatchExtensions
    {
        public static bool IsRunning(this Match match)
        {
            var score = match.Score;

            if (match.IsFinished || score.OfTeam1 == -1 || score.OfTeam2 == -1)
            {
                return false;
            }
            return true;
        }

        public static bool IsRunningWithGoals(this Match match)
        {
            return !match.IsFinished && match.Goals.Count > 0;
        }

        public static bool IsRunningWithoutGoals(this Match match)
        {
            return !match.IsFinished && match.Goals.Count < 1 && match.Results.Count > 0;
        }

        public static bool IsFinishedWithoutGoals(this Match match)
        {
            return match.IsFinished && match.Goals.Count < 1;
        }
    }
}
