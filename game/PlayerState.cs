/*
 * Per-player record: active flag, base and avatar objects, colour, and whether the base is alive.
 */
using UnityEngine;

public class PlayerState {
	public bool IsActive { get; set; }
	
	public GameObject Base;
	public GameObject Avatar;
	public Color MaterialColor;
	public bool IsBaseAlive = true;
}
