/*
 * Throws the active knife toward the clicked point and makes the camera follow it. When the knife
 * has dropped below a set height, it sticks in the target and the next knife is spawned. After a
 * click sets wurf, Update moves and spins the knife each frame. create_messer clones the
 * "def_messer" template as the next knife. The static daneben flag, set by collision on a miss,
 * makes the active knife spawn a replacement and destroy the missed one.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class messer_new : MonoBehaviour
{
	public System.Boolean aktiv = true;
	public System.Boolean wurf;
	public Vector3 klick_point;
	public Ray ray;
	public Transform cam;
	public object messer_choose;
	public AudioClip luft;
	[NonSerialized]
	public  static   System.Boolean  daneben = false;
	public virtual void  Start (  )
	{
		messer_choose = PlayerPrefs.GetString("messer_choose", "messer1");
	}
	/// <summary>
	/// The clone is named "messer" so collision scores it. Its orientation matches the saved
	/// choice, and aktiv is set so it reacts to clicks.
	/// </summary>
	public virtual void  create_messer (  )
	{
		var template = GameObject.Find("def_messer");
		var messer = UnityEngine.Object.Instantiate(template) as GameObject;
		messer.transform.position = new Vector3(-0.8080147f, 14.26954f, 0.5051695f);
		if ( RuntimeServices.EqualityOperator(messer_choose, "messer1") )
		{
			messer.transform.eulerAngles = new Vector3(0, 270, 0);
		}
		else
		{
			messer.transform.eulerAngles = new Vector3(0, 90, 0);
		}
		messer.name = "messer";
		var script = (messer_new)messer.GetComponent(typeof(messer_new));
		script.aktiv = true;
	}
	public virtual void  Update (  )
	{
		if ( holder.play && aktiv  )
		{
			if ( Input.GetMouseButtonDown(0) && !wurf )
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// The target is the point 20 units along the click ray.
				klick_point = ray.origin + ray.direction * 20;
				klick_point = new Vector3(klick_point.x, klick_point.y, klick_point.z);
				audio.PlayOneShot(luft);
				wurf = true;
			}
			GameObject zielscheibe = null;
			GameObject messer_daneben = null;
			if ( wurf  )
			{
				// Each axis eases toward the knife by a 5 * deltaTime fraction per frame, with the
				// camera 3 units above it.
				var x = Mathf.Lerp(cam.position.x, transform.position.x, Time.deltaTime * 5);
				var cam_pos = cam.position;
				cam_pos.x = x;
				cam.position = cam_pos;
				var y = Mathf.Lerp(cam.position.y, transform.position.y + 3, Time.deltaTime * 5);
				cam_pos = cam.position;
				cam_pos.y = y;
				cam.position = cam_pos;
				var z = Mathf.Lerp(cam.position.z, transform.position.z, Time.deltaTime * 5);
				cam_pos = cam.position;
				cam_pos.z = z;
				cam.position = cam_pos;
				if ( transform.position.y > 1.5f )
				{
					// Moves at 15 units per second, spinning at 520 degrees per second; the
					// direction depends on the knife choice.
					transform.position = Vector3.MoveTowards(transform.position, klick_point, 15 * Time.deltaTime);
					if ( RuntimeServices.EqualityOperator(messer_choose, "messer1") )
					{
						transform.Rotate(new Vector3(0, 0, 520 * Time.deltaTime));
					}
					else
					{
						transform.Rotate(new Vector3(0, 0, -520 * Time.deltaTime));
					}
				}
				else
				{
					zielscheibe = GameObject.Find("zielscheibe");
					// Parenting makes the stuck knife turn with the target. Removing only this
					// component, not the GameObject, leaves the knife in place but stops its input
					// handling.
					transform.parent = zielscheibe.transform;
					wurf = false;
					create_messer();
					holder.messer--;
					Destroy(this);
				}
			}
			else
			{
				// While no throw is in flight, the camera returns to its overview spot at 8 units
				// per second.
				cam.position = Vector3.MoveTowards(cam.position, new Vector3(0, 17, 0), 8 * Time.deltaTime);
			}
			if ( daneben  )
			{
				wurf = false;
				create_messer();
				holder.messer--;
				cam.position = Vector3.MoveTowards(cam.position, new Vector3(0, 17, 0), 8 * Time.deltaTime);
				daneben = false;
				messer_daneben = GameObject.Find("messer_daneben");
				UnityEngine.Object.Destroy(messer_daneben);
			}
		}
	}
	public virtual void  Main (  )
	{
	}
}
