/*
 * Builds standings for one group only, evaluating just the matches whose group order id equals the
 * chosen one, then sorting.
 */
using System.Collections.Generic;
using OLDBLib.Shared.Model;

namespace OLDBLib.Shared.Table
{
    public class TournamentTableCalculator : TableCalculator
    {
        public override List<TableRow> Calculate(List<Match> matches, int groupOrderId)
        {
            TableRows.Clear();

            foreach (var match in matches)
            {
                // Unlike the league version's <=, earlier groups add nothing here.
                var isSelectedGroup = match.Group.OrderId == groupOrderId;
                if (isSelectedGroup)
                {
                    EvaluateMatch(match);
                }
            }

            Sort();
            return TableRows;
        }
    }
}
