// Stands in for Unity Ads (UnityEngine.Advertisements). No ad network is reached here.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public static class Advertisement
    {
        /// <summary>
        /// Accepts the game id and does nothing else.
        /// </summary>
        public static void Initialize(string gameId)
        {
        }
    }
}
