/*
 * Holder for a team's name, short name and hashtag, set once by the constructor and not changed
 * afterwards within this class.
 */
namespace OLDBLib.Shared.Model
{
    public class TeamData
    {
        public TeamData(string name, string shortName, string hashtag)
        {
            Name = name;
            ShortName = shortName;
            Hashtag = hashtag;
        }

        public string Name { get; private set; }

        public string ShortName { get; private set; }

        public string Hashtag { get; private set; }
    }
}
