using UnityEngine;

/// <summary>
/// One item slot: an inventory or chest cell, or an item floating on the sea. Every caller uses
/// entry 0 of each array only. propCond is a percentage, 100 for a new tool.
/// </summary>
public class Pickable : MonoBehaviour
{
	public int[] propID = new int[1];

	public int[] propCond = new int[1];

	public int[] quantity = new int[1];

	public int[] maxStack = new int[1];
}
