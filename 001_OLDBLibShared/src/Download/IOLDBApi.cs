/*
 * Declares the OpenLigaDB GET requests for Refit, which generates the client from these
 * attributes: each call fills the braces in the path from the parameters of the same name and
 * returns the response body as raw JSON text. The new modifier hides the same-signature members
 * inherited from IOLDBDownloader.
 */
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace OLDBLib.Shared.Download
{
    /// <summary>
    /// The OpenLigaDB paths, relative to the base URL of OLDBDownloaderFactory.
    /// </summary>
    public interface IOLDBApi : IOLDBDownloader
    {
        [Get("/getcurrentgroup/{leagueShortcut}")]
        new Task<string> GetCurrentGroup(string leagueShortcut, CancellationToken cancellationToken);

        [Get("/getmatchdata/{leagueShortcut}/{leagueSeason}")]
        new Task<string> GetMatchData(string leagueShortcut, int leagueSeason, CancellationToken cancellationToken);

        [Get("/getmatchdata/{leagueShortcut}/{leagueSeason}/{groupOrderId}")]
        new Task<string> GetMatchData(string leagueShortcut, int leagueSeason, int groupOrderId, CancellationToken cancellationToken);
    }
}
