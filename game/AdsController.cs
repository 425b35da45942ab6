/*
 * Keeps static handles to the most recently awakened component and to an Android Java plugin
 * object created on wake.
 */
using System;
using UnityEngine;

[Serializable]
public class AdsController : MonoBehaviour
{
	[NonSerialized]
	private static AdsController s_Controller;

	[NonSerialized]
	private static AndroidJavaObject jo;

	public virtual void Awake()
	{
		AdsController.s_Controller = this;
		AdsController.jo = new AndroidJavaObject("com.example.googleplayplugin.playads", new object[0]);
	}
}
