/*
 * Plain data holder pairing a sprite name with an integer id.
 */
using UnityEngine;

public class BCItem {
    public string spriteName { get; set; }
	public int id { get; set; }
}
