/*
 * Draws the in-game overlay and drives the level and game-over flow through the static fields in
 * holder. Start renames the chosen knife objects to "messer" and "def_messer", which is how
 * collision and messer_new find them. OnGUI shows the score and remaining knives. It then draws
 * either the game-over panel, when rose_collision has set gameover, or the level-end panel once
 * holder.messer drops below 1. Leaving a game starts save_points, which stores the score locally
 * and posts it to a score server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class gui : MonoBehaviour
{
	/// <summary>
	/// Static, so rose_collision can set it without a reference. It also survives scene loads,
	/// which is why Start clears it.
	/// </summary>
	[NonSerialized]
	public  static  bool  gameover;
	public Texture messer_tex;
	public GUIStyle gameover_style;
	public GUIStyle punkte_style;
	public GUIStyle button_style;
	public AudioClip applaus;
	public virtual void  Start (  )
	{
		gameover = false;
		button_style.fontSize = ( int )(0.05f * Screen.height);
		var messer_choose = PlayerPrefs.GetString("messer_choose", "messer1");
		GameObject obj = null;
		// The chosen knife and its template get the generic names; the other pair is hidden but
		// keeps its own name.
		if ( messer_choose == "messer1"  )
		{
			obj = GameObject.Find("messer1");
			obj.name = "messer";
			obj = GameObject.Find("def_messer1");
			obj.name = "def_messer";
			obj = GameObject.Find("messer2");
			obj.renderer.enabled = false;
			obj = GameObject.Find("def_messer2");
			obj.renderer.enabled = false;
		}
		// Moves messer2 to the same spawn point and angle that messer_new.create_messer uses. It
		// also lifts messer1 four units, deactivates its script and hides it.
		if ( messer_choose == "messer2"  )
		{
			obj = GameObject.Find("messer2");
			obj.name = "messer";
			var script = (messer_new)obj.GetComponent(typeof(messer_new));
			script.aktiv = true;
			obj.transform.position = new Vector3(-0.8080147f, 14.26954f, 0.5051695f);
			obj.transform.eulerAngles = new Vector3(0, 90, 0);
			obj = GameObject.Find("def_messer2");
			obj.name = "def_messer";
			obj = GameObject.Find("messer1");
			obj.transform.position = new Vector3(-0.8080147f, 18.26954f, 0.5051695f);
			script = (messer_new)obj.GetComponent(typeof(messer_new));
			script.aktiv = false;
			obj.renderer.enabled = false;
			obj = GameObject.Find("def_messer1");
			obj.renderer.enabled = false;
		}
	}
	public virtual void  ad_show (  )
	{
		// Range with int bounds excludes the upper one, so zahl is 0, 1 or 2 and an ad shows about
		// one time in three.
		var zahl = UnityEngine.Random.Range(0, 3);
		if ( zahl == 0  )
		{
			AdBuddizBinding.showAd();
		}
	}
	public virtual IEnumerator  save_points (  )
	{
		// A zero score is neither stored nor uploaded.
		if ( holder.points > 0  )
		{
			// ";" separates stored entries and "," separates name from score, as menu_gui parses
			// them. The name must not contain either character.
			var player_name = PlayerPrefs.GetString("player_name", "Player").Replace(",", " ").Replace(";", " ");
			string scores = PlayerPrefs.GetString("scores");
			var ad_scores = new UnityScript.Lang.Array(1);
			ad_scores[0] = player_name;
			ad_scores[1] = holder.points;
			if ( scores.Length > 0 )
			{
				// Appends to the existing list, or starts it when empty, so no leading ";" is
				// written.
				scores = scores + ";" + ad_scores;
			}
			else
			{
				scores = string.Empty + ad_scores;
			}
			PlayerPrefs.SetString("scores", scores);
			var form = new WWWForm();
			form.AddField("name", player_name);
			form.AddField("score", holder.points);
			var link = new WWW("http://scores.example/knife/save_score.php", form);
			// Waits until the request finishes; a failure is only logged, and the local copy is
			// already saved.
			yield return link;
			if ( !String.IsNullOrEmpty(link.error) )
			{
				UnityEngine.Debug.Log("Error uploading: " + link.error);
			}
			else
			{
				UnityEngine.Debug.Log("Finished uploading data");
			}
		}
	}
	public virtual void  OnGUI (  )
	{
		GUI.Label(new Rect((float)Screen.width * 0.02f, (float)Screen.height * 0.01f, 500, 100), "<color=white><size=" + Screen.height * 0.04f + ">Level: " + holder.level + "</size></color>");
		GUI.Label(new Rect((float)Screen.width * 0.02f, (float)Screen.height * 0.05f, 500, 100), "<color=white><size=" + Screen.height * 0.06f + ">Points: " + holder.points + "</size></color>");
		GUI.Label(new Rect((float)Screen.width * 0.02f, (float)Screen.height * 0.1f, 500, 100), "<color=white><size=" + Screen.height * 0.04f + ">Level Points: " + holder.lvl_points + "</size></color>");
		var i = 0;
		// Draws holder.messer + 1 icons, each stepped 10% of the screen width further left.
		while(i < holder.messer + 1)
		{
			GUI.DrawTexture(new Rect((float)Screen.width - (float)Screen.width * 0.1f * i, 5, (float)Screen.width * 0.075f, (float)Screen.height * 0.15f), messer_tex, ScaleMode.StretchToFill, true, 0);
			i++;
		}
		if ( gameover  )
		{
			// Set every frame while gameover holds, which stops messer_new from reacting to
			// clicks.
			holder.play = false;
			gameover_style.fontSize = ( int )(0.13f * Screen.height);
			GUI.Label(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 - 0.25f * (float)Screen.height, 0.6f * (float)Screen.width, 0.2f * (float)Screen.height), "Gameover", gameover_style);
			gameover_style.fontSize = ( int )(0.07f * Screen.height);
			GUI.Label(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 - 0.1f * (float)Screen.height, 0.6f * (float)Screen.width, 0.2f * (float)Screen.height), "You kill the Girl!", gameover_style);
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 + 0 * (float)Screen.height, 0.6f * (float)Screen.width, 0.2f * (float)Screen.height), "New Game", button_style) )
			{
				// StartCoroutine runs save_points up to its first yield at once, so holder.points
				// is read and stored before the reset below zeroes it.
				StartCoroutine(save_points());
				holder.messer = 5;
				gameover = false;
				holder.lvl_points = 0;
				holder.points = 0;
				holder.play = true;
				holder.level = 1;
				holder.rotate_speed = 25;
				ad_show();
				Application.LoadLevel("game");
			}
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 + 0.25f * (float)Screen.height, 0.6f * (float)Screen.width, 0.15f * (float)Screen.height), "Back", button_style) )
			{
				StartCoroutine(save_points());
				holder.rotate_speed = 25;
				ad_show();
				Application.LoadLevel("hauptmenu");
			}
		}
		// Level end: no knives left and the girl was not hit.
		if ( holder.messer < 1 && !gameover  )
		{
			punkte_style.fontSize = ( int )((float)Screen.height * 0.05f);
			if ( holder.play  )
			{
				// play is cleared right after, so the level's points are added to the total in one
				// frame only, although OnGUI runs many times.
				holder.points += holder.lvl_points * holder.level;
			}
			holder.play = false;
			// The isPlaying check keeps the applause from restarting every frame.
			if ( !audio.isPlaying )
			{
				audio.clip = applaus;
				audio.volume = 1;
				audio.Play();
			}
			// For example, 14 level points on level 3 show "14x3" and "=42".
			GUI.Label(new Rect(Screen.width / 2 - 0.45f * (float)Screen.width, Screen.height / 2 - 0.3f * (float)Screen.height, 0.9f * (float)Screen.width, 0.2f * (float)Screen.height), "Points: " + holder.lvl_points + "x" + holder.level + "\n=" + holder.lvl_points * holder.level, punkte_style);
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 + 0.1f * (float)Screen.height, 0.6f * (float)Screen.width, 0.2f * (float)Screen.height), "Next Level", button_style) )
			{
				holder.lvl_points = 0;
				holder.play = true;
				holder.level++;
				// Each level spins the target 25 degrees per second faster: level 3 runs at 75.
				holder.rotate_speed += 25;
				holder.messer = 5;
				Application.LoadLevel("game");
			}
		}
	}
	public virtual void  Main (  )
	{
	}
}
