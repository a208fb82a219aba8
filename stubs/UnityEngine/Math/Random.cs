// Part of the plain stand-in for the Unity engine's math types (own code, written from the callers).
namespace UnityEngine
{
	/// <summary>
	/// The engine's shared random numbers, drawn from one System.Random.
	/// </summary>
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// From 0 to 1.
		public static float value => (float)rng.NextDouble();

		// From min to max.
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

		// From min up to but not including max.
		public static int Range(int min, int max) { return rng.Next(min, max); }
	}
}
