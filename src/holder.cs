/*
 * Keeps the game's state in static fields, so all scripts share it and it survives scene loads.
 * NonSerialized keeps Unity from saving these fields with a scene. The initializers match the
 * values that the menu's New Game button and gui restore.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class holder : MonoBehaviour
{
	[NonSerialized]
	public  static   int lvl_points;
	[NonSerialized]
	public  static   int points;
	public holder(){}
	[NonSerialized]
	public  static   bool  play = true;
	[NonSerialized]
	public  static   int level = 1;
	[NonSerialized]
	public  static   int rotate_speed = 25;
	[NonSerialized]
	public  static   int messer = 5;
	public virtual void  Start (  )
	{
	}
	public virtual void  Update (  )
	{
	}
	public virtual void  Main (  )
	{
	}
}
