using System;
using UnityEngine;

[global::System.Serializable]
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
		this.transform.localScale = new Vector3((float)(-1), (float)1, (float)1);
	}

	public virtual void Main()
	{
	}
}
