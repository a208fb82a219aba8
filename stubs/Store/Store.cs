// Stands in for the app store's purchase check. Nothing is bought here; only a test's own call to
// MarkBoughtForTest can mark a product bought, and nothing is kept between runs.
using System.Collections.Generic;

namespace AppStore
{
    public static class Store
    {
        static readonly HashSet<string> bought = new HashSet<string>();

        public static bool IsBought(string productId)
        {
            return bought.Contains(productId);
        }

        /// <summary>
        /// For tests only: marks productId bought for the rest of this run.
        /// </summary>
        public static void MarkBoughtForTest(string productId)
        {
            bought.Add(productId);
        }
    }
}
