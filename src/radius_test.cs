/*
 * Logs, every frame, the object's distance from the world's vertical axis, using the same x–z
 * formula that collision uses for scoring.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class radius_test : MonoBehaviour
{
	public radius_test(){}
	public virtual void  Start (  )
	{
	}
	public virtual void  Update (  )
	{
		var radius = Mathf.Sqrt(transform.position.z * transform.position.z + transform.position.x * transform.position.x);
		UnityEngine.Debug.Log("Radius:" + radius);
	}
	public virtual void  Main (  )
	{
	}
}
