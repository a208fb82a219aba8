// Stands in for CyneVik.GameConstructor.GameConstructor, the settings object the ad id is read from.
namespace CyneVik.GameConstructor
{
    public class GameConstructor : SingletonPrefab<GameConstructor>
    {
        public string unityAdGameId;
    }
}
