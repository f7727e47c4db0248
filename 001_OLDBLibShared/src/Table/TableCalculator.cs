/*
 * Shared engine for standings: a subclass's Calculate clears TableRows, feeds chosen matches to
 * EvaluateMatch and then calls Sort. EvaluateMatch finds or creates one row per team id, counts
 * the match when it is running or finished, and adds points and goals from the match's Score
 * unless either side is -1. The returned list is TableRows itself, so the next Calculate clears
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using OLDBLib.Shared.Model;

namespace OLDBLib.Shared.Table
{
    public abstract class TableCalculator
    {
        protected List<TableRow> TableRows { get; private set; } = new List<TableRow>();

        public abstract List<TableRow> Calculate(List<Match> matches, int groupOrderId);

        protected void Sort()
        {
            // Ranks by points, then goal difference, then goals scored; OrderBy is stable, so
            // fully tied rows keep the order in which teams first appeared.
            var sortedTableRows =
                TableRows
                .OrderByDescending(r => r.Points)
                .ThenByDescending(r => r.GoalsPositive - r.GoalsNegative)
                .ThenByDescending(r => r.GoalsPositive).ToList();
            TableRows = sortedTableRows;
        }

        protected void EvaluateMatch(Match match)
        {
            // Both rows are created even when the match has no score yet, so every team in the
            // evaluated matches appears, possibly with zeros.
            var rowTeam1 = FindLeagueTableRow(match.Team1.Id);
            var rowTeam2 = FindLeagueTableRow(match.Team2.Id);
            var score = match.Score;

            var matchRunningOrFinished = match.IsRunning() || match.IsFinished;

            if (matchRunningOrFinished)
            {
                SetMatchesCount(rowTeam1, rowTeam2);
            }

            SetPoints(rowTeam1, rowTeam2, score);
            SetGoals(rowTeam1, rowTeam2, score);
        }

        private void SetMatchesCount(TableRow rowTeam1, TableRow rowTeam2)
        {
            rowTeam1.MatchesCount++;
            rowTeam2.MatchesCount++;
        }

        private void SetPoints(TableRow rowTeam1, TableRow rowTeam2, Score score)
        {
            var ofTeam1 = score.OfTeam1;
            var ofTeam2 = score.OfTeam2;

            var scoreNotSet = ofTeam1 < 0 || ofTeam2 < 0;

            if (scoreNotSet)
            {
                return;
            }

            // For example 2:1 gives team 1 three points, 1:1 gives each team one, and a running
            // match counts with its current score.
            if (ofTeam1 > ofTeam2)
            {
                rowTeam1.Points += 3;
            }
            else if (ofTeam2 > ofTeam1)
            {
                rowTeam2.Points += 3;
            }
            else
            {
                rowTeam1.Points++;
                rowTeam2.Points++;
            }
        }

        private void SetGoals(TableRow rowTeam1, TableRow rowTeam2, Score score)
        {
            var ofTeam1 = score.OfTeam1;
            var ofTeam2 = score.OfTeam2;

            var scoreNotSet = ofTeam1 < 0 || ofTeam2 < 0;

            if (scoreNotSet)
            {
                return;
            }

            rowTeam1.GoalsPositive += ofTeam1;
            rowTeam1.GoalsNegative += ofTeam2;

            rowTeam2.GoalsPositive += ofTeam2;
            rowTeam2.GoalsNegative += ofTeam1;
        }

        private TableRow FindLeagueTableRow(int teamId)
        {
            var row = TableRows.FirstOrDefault(r => r.TeamId == teamId);
            return row ?? CreateLeagueTableRow(teamId);
        }

        private TableRow CreateLeagueTableRow(int teamId)
        {
            var row = new TableRow(teamId);
            TableRows.Add(row);
            return row;
        }
    }
}
