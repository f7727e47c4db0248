/*
 * One team's mutable tally, filled by TableCalculator, which derives goal difference from
 * GoalsPositive minus GoalsNegative when sorting. ToString prints goals as "5:2".
 */
namespace OLDBLib.Shared.Table
{
    public class TableRow
    {
        public TableRow(int teamId)
        {
            TeamId = teamId;
        }

        public int TeamId { get; private set; }

        public int MatchesCount { get; set; }

        public int Points { get; set; }

        public int GoalsPositive { get; set; }

        public int GoalsNegative { get; set; }

        public override string ToString()
        {
            return $"TeamId: {TeamId} - MatchesCount: {MatchesCount} - Points: {Points} - {GoalsPositive}:{GoalsNegative}";
        }
    }
}
