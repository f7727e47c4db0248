/*
 * Builds cumulative standings from every match up to the chosen group order id, then sorts.
 */
using System.Collections.Generic;
using OLDBLib.Shared.Model;

namespace OLDBLib.Shared.Table
{
    public class LeagueTableCalculator : TableCalculator
    {
        public override List<TableRow> Calculate(List<Match> matches, int groupOrderId)
        {
            TableRows.Clear();

            foreach (var match in matches)
            {
                // For example groupOrderId 5 counts matches of groups 1 to 5.
                var isMatchdayBetweenSelectedIndex = match.Group.OrderId <= groupOrderId;
                if (isMatchdayBetweenSelectedIndex)
                {
                    EvaluateMatch(match);
                }
            }

            Sort();
            return TableRows;
        }
    }
}
