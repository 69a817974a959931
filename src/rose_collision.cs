/*
 * Ends the game when anything collides with the object carrying this script. It moves the "blut"
 * object to the colliding object and shows it, sets gui.gameover and plays a sound. The colliding
 * object is attached to the target so it keeps turning with it.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class rose_collision : MonoBehaviour
{
	public AudioClip ahh;
	public rose_collision(){}
	public virtual void  OnCollisionEnter( Collision coll  )
	{
		GameObject blut = null;
		blut = GameObject.Find("blut");
		blut.transform.position = new Vector3(coll.gameObject.transform.position.x, coll.gameObject.transform.position.y, coll.gameObject.transform.position.z);
		blut.renderer.enabled = true;
		gui.gameover = true;
		audio.PlayOneShot(ahh);
		GameObject zielscheibe = null;
		zielscheibe = GameObject.Find("zielscheibe");
		coll.gameObject.transform.parent = zielscheibe.transform;
	}
	public virtual void  Main (  )
	{
	}
}
