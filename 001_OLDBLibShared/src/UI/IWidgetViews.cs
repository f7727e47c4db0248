using System.Collections.Generic;
using OLDBLib.Shared.Model;

namespace OLDBLib.Shared.UI
{
    public interface IWidgetViews
    {
        /// <summary>
        /// A groupOrderId of -1 stands for all matches of the season.
        /// </summary>
        void UpdateWidgetHeader(string leagueShortcut, int groupOrderId);

        void UpdateMatches(List<Match> matches);
    }
}
