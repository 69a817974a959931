/*
 * Spins its object about the negative x axis at 30 degrees per second, scaled by frame time.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class messer_rotate : MonoBehaviour
{
	public messer_rotate(){}
	public virtual void  Start (  )
	{
	}
	public virtual void  Update (  )
	{
		transform.Rotate(Vector3.left * Time.deltaTime * 30);
	}
	public virtual void  Main (  )
	{
	}
}
