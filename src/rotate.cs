/*
 * Turns its object about the world-up axis each frame at holder.rotate_speed degrees per second.
 * gui raises that speed by 25 each level.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class rotate : MonoBehaviour
{
	public int speed;
	public rotate(){}
	public virtual void  Start (  )
	{
	}
	public virtual void  Update (  )
	{
		transform.Rotate(Vector3.up * Time.deltaTime * holder.rotate_speed);
	}
	public virtual void  Main (  )
	{
	}
}
