/*
 * Computes a match's score once, in the constructor, with -1 per team meaning unknown. A finished
 * match reads its result list; an unfinished one with goals takes the latest nonzero goal
 * standing; an unfinished one with no goals but some result gets 0:0. Otherwise both stay -1,
 * shown as "-" and treated as unset by IsRunning and the table.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace OLDBLib.Shared.Model
{
    public class Score
    {
        private const string FINAL_SCORE = "Endergebnis";
        private int _ofTeam1 = -1;
        private int _ofTeam2 = -1;

        public Score(Match match)
        {
            Calculate(match);
        }

        public int OfTeam1
        {
            get { return _ofTeam1; }
            private set { _ofTeam1 = value; }
        }

        public int OfTeam2
        {
            get { return _ofTeam2; }
            private set { _ofTeam2 = value; }
        }

        public string OfTeam1AsString
        {
            get { return ScoreToString(OfTeam1); }
        }

        public string OfTeam2AsString
        {
            get { return ScoreToString(OfTeam2); }
        }

        private void Calculate(Match match)
        {
            var goals = match.Goals;
            var goalsCount = goals.Count;
            var resultsCount = match.Results.Count;

            if (match.IsFinished)
            {
                SetFinalScore(match);
            }
            else if (match.IsRunningWithGoals())
            {
                SetScoreForRunningMatchWithGoals(goals);
            }
            else if (match.IsFinishedWithoutGoals() || match.IsRunningWithoutGoals())
            {
                OfTeam1 = 0;
                OfTeam2 = 0;
            }
        }

        private void SetFinalScore(Match match)
        {
            // Prefers the result named "Endergebnis"; with none, falls back to the last result,
            // and with an empty list leaves both scores at -1.
            var finalScore = match.Results.FirstOrDefault(r => r.Name == FINAL_SCORE)
                ?? match.Results.LastOrDefault();
            if (finalScore == null)
            {
                return;
            }

            OfTeam1 = finalScore.PointsTeam1;
            OfTeam2 = finalScore.PointsTeam2;
        }

        private void SetScoreForRunningMatchWithGoals(List<Goal> goals)
        {
            var scoreOfTeam1 = 0;
            var scoreOfTeam2 = 0;

            for (int i = 0; i < goals.Count; i++)
            {
                // Every goal overwrites the working values, but only goals where a team has 1 or
                // more are copied out, so the last such goal wins: goals 1:0 then 2:0 give 2:0,
                // and goals all at 0:0 leave -1:-1.
                scoreOfTeam1 = goals[i].ScoreTeam1;
                scoreOfTeam2 = goals[i].ScoreTeam2;

                var atLeastOneNonzeroScoreExists = scoreOfTeam1 >= 1 || scoreOfTeam2 >= 1;
                if (atLeastOneNonzeroScoreExists)
                {
                    var scoreOfTeam1Parsed = scoreOfTeam1 >= 0;
                    if (scoreOfTeam1Parsed)
                    {
                        OfTeam1 = scoreOfTeam1;
                    }

                    var scoreOfTeam2Parsed = scoreOfTeam2 >= 0;
                    if (scoreOfTeam2Parsed)
                    {
                        OfTeam2 = scoreOfTeam2;
                    }
                }
            }
        }

        private string ScoreToString(int score)
        {
            var nilScore = score <= -1;
            // For example -1 gives "-" and 3 gives "3".
            return nilScore ? "-" : score.ToString();
        }
    }
}
