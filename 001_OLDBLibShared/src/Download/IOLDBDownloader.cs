using System.Threading;
using System.Threading.Tasks;

namespace OLDBLib.Shared.Download
{
    /// <summary>
    /// Each method returns the JSON text of the answer.
    /// </summary>
    public interface IOLDBDownloader
    {
        Task<string> GetCurrentGroup(string leagueShortcut, CancellationToken cancellationToken);

        Task<string> GetMatchData(string leagueShortcut, int leagueSeason, CancellationToken cancellationToken);

        Task<string> GetMatchData(string leagueShortcut, int leagueSeason, int groupOrderId, CancellationToken cancellationToken);
    }
}
