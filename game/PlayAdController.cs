/*
 * On wake, keeps static handles to this component and to a newly created Android Java plugin
 * object.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayAdController : MonoBehaviour
{
	[NonSerialized]
	private static PlayAdController s_Controller;

	[NonSerialized]
	private static AndroidJavaObject jo;

	[NonSerialized]
	private static int iTime;

	public virtual void Awake()
	{
		PlayAdController.s_Controller = this;
		// Each later Awake overwrites both static handles, so the last instance to wake keeps
		// them.
		PlayAdController.jo = new AndroidJavaObject("com.example.googleplayplugin.playads", new object[0]);
	}
}
