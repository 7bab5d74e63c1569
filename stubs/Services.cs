// Stand-ins for Unity's UI text and its ad service: an advert counts as ready once it is initialised.
namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string gameId;
        public static int shown;
        public static void Initialize(string gameId, bool testMode) => Advertisement.gameId = gameId;
        public static bool IsReady() => gameId != null;
        public static void Show() { shown++; System.Console.WriteLine("advert shown"); }
    }
}
