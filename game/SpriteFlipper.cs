/*
 * Mirrors the attached object horizontally when Flipit runs.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteFlipper : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Flipit()
	{
		// Sets a fixed scale, so repeated calls stay mirrored and any other scale resets to one.
		this.transform.localScale = new Vector3(-1, 1, 1);
	}

	public virtual void Main()
	{
	}
}
