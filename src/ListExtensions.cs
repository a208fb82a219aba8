using System.Collections.Generic;

public static class ListExtensions
{
	/// <summary>
	/// Grows the list with default values, or cuts it, until it holds exactly count entries.
	/// </summary>
	public static void Resize<T>(this List<T> list, int count)
	{
		if (list.Count > count)
		{
			list.RemoveRange(count, list.Count - count);
		}
		while (list.Count < count)
		{
			list.Add(default(T));
		}
	}
}
