// Stands in for the app store's purchase check. Nothing can be bought here, so nothing is.
namespace AppStore
{
    public static class Store
    {
        public static bool IsBought(string productId)
        {
            return false;
        }
    }
}
