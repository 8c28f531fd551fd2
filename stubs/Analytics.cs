// Stand-in for the analytics service (AnalyticsPack), not the real one: it only logs events.
namespace AnalyticsPack
{
    public class Analytics
    {
        public static readonly Analytics Instance = new Analytics();
        public readonly Events events = new Events();
    }

    public class Events
    {
        public readonly MainEvents main = new MainEvents();
    }

    public class MainEvents
    {
        public void StartLevel(int level, int stage) => UnityEngine.Debug.Log($"analytics: StartLevel({level}, {stage})");
    }
}
