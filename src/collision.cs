/*
 * Awards points when a knife hits the object carrying this script, based on how far the knife sits
 * from the vertical axis through the world origin. OnCollisionEnter handles only objects named
 * "messer". It computes the knife's horizontal radius and either flags a miss for messer_new or
 * plays a sound and passes the radius to punkte_zahler.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class collision : MonoBehaviour
{
	public AudioClip tschung;
	public Transform cam;
	/// <summary>
	/// Tests the radius against rising thresholds and adds the first band's points to
	/// holder.lvl_points. For example, radius 1.0 fails the 0.7376408 test and passes the 1.371356
	/// test, so it adds 5. A radius of 4.482833 or more adds nothing.
	/// </summary>
	public virtual void  punkte_zahler( float radius  )
	{
		if ( radius < 0.7376408f  )
		{
			holder.lvl_points += 10;
		}
		else
		{
			if ( radius < 1.371356f  )
			{
				holder.lvl_points += 5;
			}
			else
			{
				if ( radius < 2.12558f  )
				{
					holder.lvl_points += 4;
				}
				else
				{
					if ( radius < 2.909589f  )
					{
						holder.lvl_points += 3;
					}
					else
					{
						if ( radius < 3.706577f  )
						{
							holder.lvl_points += 2;
						}
						else
						{
							if ( radius < 4.482833f  )
							{
								holder.lvl_points++;
							}
						}
					}
				}
			}
		}
	}
	public virtual void  OnCollisionEnter( Collision coll  )
	{
		// Only knives still named "messer" are scored. Renaming a missed knife below means later
		// collisions from it are ignored.
		if ( coll.gameObject.name == "messer"  )
		{
			// Distance in the x–z plane only; height is ignored.
			var radius = Mathf.Sqrt(coll.gameObject.transform.position.z * coll.gameObject.transform.position.z + coll.gameObject.transform.position.x * coll.gameObject.transform.position.x);
			if ( radius > 4.787466f  )
			{
				// The static flag is consumed in messer_new.Update, which spawns the next knife
				// and destroys the object found by the new name.
				messer_new.daneben = true;
				coll.gameObject.name = "messer_daneben";
				cam.position = Vector3.MoveTowards(cam.position, new Vector3(0, 17, 0), 8 * Time.deltaTime);
			}
			else
			{
				audio.PlayOneShot(tschung);
				punkte_zahler(radius);
			}
		}
	}
	public virtual void  Main (  )
	{
	}
}
