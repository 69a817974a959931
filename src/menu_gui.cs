/*
 * Runs the main menu scene as three panels chosen by the hauptmenu, settings and highscore flags.
 * Start loads the name, knife choice and local scores from PlayerPrefs, scales fonts to the screen
 * height and starts score_download. The settings panel picks a knife by clicking its 3D model and
 * saves the choice for gui and messer_new. The highscore panel shows either the downloaded global
 * list or the local list, sorted by numsort.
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
public class menu_gui : MonoBehaviour
{
	public System.Boolean hauptmenu = true;
	public System.Boolean settings;
	public System.Boolean highscore;
	public string player_name = "Player";
	public string messer_choose = "messer1";
	/// <summary>
	/// Local entries in "name,score" form, taken from the ";"-separated "scores" preference that
	/// gui.save_points writes.
	/// </summary>
	public UnityScript.Lang.Array scores = new UnityScript.Lang.Array();
	public GUIStyle button_style;
	public GUIStyle textbox_style;
	public GUIStyle content_style;
	public GUIStyle label_style;
	public GUIStyle version_style;
	public GUIStyle toggle_style;
	public GUIStyle toggle_style_aktiv;
	public System.Boolean glob_toggle = true;
	public System.Boolean lok_toggle;
	/// <summary>
	/// Raw text from score_download; it stays empty until the request succeeds.
	/// </summary>
	public string down_string = string.Empty;
	public virtual void  Start (  )
	{
		AdBuddizBinding.init();
		player_name = PlayerPrefs.GetString("player_name", "Player");
		messer_choose = PlayerPrefs.GetString("messer_choose", "messer1");
		// An empty preference still yields one empty entry, because empty parts are kept.
		scores = PlayerPrefs.GetString("scores").Split(new string[]{";"}, System.StringSplitOptions.None);
		button_style.fontSize = ( int )(0.05f * Screen.height);
		content_style.fontSize = ( int )(0.05f * Screen.height);
		label_style.fontSize = ( int )(0.05f * Screen.height);
		textbox_style.fontSize = ( int )((float)Screen.height * 0.04f);
		version_style.fontSize = ( int )((float)Screen.height * 0.02f);
		toggle_style.fontSize = ( int )((float)Screen.height * 0.05f);
		toggle_style_aktiv.fontSize = ( int )((float)Screen.height * 0.05f);
		StartCoroutine(score_download());
	}
	public virtual void  OnGUI (  )
	{
		if ( hauptmenu  )
		{
			// Resets all of holder to the same values its initializers give before loading the
			// game scene.
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 - 0.4f * (float)Screen.height, 0.6f * (float)Screen.width, 0.2f * (float)Screen.height), "New Game", button_style) )
			{
				holder.points = 0;
				holder.lvl_points = 0;
				holder.play = true;
				holder.level = 1;
				holder.rotate_speed = 25;
				holder.messer = 5;
				Application.LoadLevel("game");
			}
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 - 0.17f * (float)Screen.height, 0.6f * (float)Screen.width, 0.15f * (float)Screen.height), "Highscore", button_style) )
			{
				hauptmenu = false;
				highscore = true;
			}
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 + 0 * (float)Screen.height, 0.6f * (float)Screen.width, 0.15f * (float)Screen.height), "Settings", button_style) )
			{
				hauptmenu = false;
				settings = true;
			}
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 + 0.25f * (float)Screen.height, 0.6f * (float)Screen.width, 0.15f * (float)Screen.height), "Exit", button_style) )
			{
				Application.Quit();
			}
		}
		if ( settings  )
		{
			GUI.Label(new Rect((float)Screen.width * 0.02f, (float)Screen.height * 0.01f, ( float )Screen.width, (float)Screen.height * 0.1f), "Name", label_style);
			// The text field keeps at most 10 characters.
			player_name = GUI.TextField(new Rect(Screen.width / 2 - 0.35f * (float)Screen.width, (float)Screen.height * 0.1f, 0.7f * (float)Screen.width, 0.08f * (float)Screen.height), player_name, 10, textbox_style);
			GUI.Label(new Rect((float)Screen.width * 0.02f, (float)Screen.height * 0.2f, ( float )Screen.width, (float)Screen.height * 0.1f), "Weapon", label_style);
			GameObject messer1 = null;
			GameObject messer2 = null;
			GameObject messer1_box = null;
			GameObject messer2_box = null;
			messer1 = GameObject.Find("messer1");
			messer2 = GameObject.Find("messer2");
			messer1_box = GameObject.Find("messer1_box");
			messer2_box = GameObject.Find("messer2_box");
			// Runs every frame while settings is open. The box renderer of the current choice is
			// switched on each time.
			messer1.renderer.enabled = true;
			messer2.renderer.enabled = true;
			if ( messer_choose == "messer1" )
			{
				messer1_box.renderer.enabled = true;
			}
			if ( messer_choose == "messer2" )
			{
				messer2_box.renderer.enabled = true;
			}
			if ( Input.GetMouseButtonDown(0) )
			{
				var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = default(RaycastHit);
				// The choice changes only when the ray hits a collider named exactly "messer1" or
				// "messer2"; other hits and misses leave it unchanged.
				if ( Physics.Raycast(ray, out hit) )
				{
					if ( hit.collider.name == "messer1" )
					{
						messer_choose = "messer1";
						messer1_box.renderer.enabled = true;
						messer2_box.renderer.enabled = false;
					}
					if ( hit.collider.name == "messer2" )
					{
						messer_choose = "messer2";
						messer2_box.renderer.enabled = true;
						messer1_box.renderer.enabled = false;
					}
				}
			}
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 + 0.3f * (float)Screen.height, 0.6f * (float)Screen.width, 0.15f * (float)Screen.height), "Save", button_style) )
			{
				// Nothing persists until Save is pressed. Reloading "hauptmenu" runs Start again,
				// which reads the saved values back.
				PlayerPrefs.SetString("messer_choose", messer_choose);
				PlayerPrefs.SetString("player_name", player_name);
				ad_show();
				Application.LoadLevel("hauptmenu");
			}
		}
		if ( highscore  )
		{
			string txt_score = null;
			string whole_txt = null;
			var scorelist_down = new UnityScript.Lang.Array();
			GUIStyle type = null;
			type = toggle_style;
			if ( glob_toggle  )
			{
				type = toggle_style_aktiv;
			}
			// The list is built and drawn only on frames where the toggle returns true. Global is
			// on by default.
			if ( GUI.Toggle(new Rect((float)Screen.width * 0.15f, (float)Screen.height * 0.01f, (float)Screen.width * 0.35f, (float)Screen.height * 0.1f), glob_toggle, "Global", type) )
			{
				lok_toggle = false;
				glob_toggle = true;
				// The downloaded text is read as alternating name and score items. "A;30;B;20"
				// gives "1. A  30" and "2. B  20". A trailing unpaired item is skipped, because
				// the loop needs both i and i + 1.
				scorelist_down = down_string.Split(new string[]{";"}, System.StringSplitOptions.None);
				var rank = 0;
				var i = 0;
				while((scorelist_down.Count - 1) > i)
				{
					rank++;
					whole_txt = whole_txt + rank + ". " + scorelist_down[i] + "  " + scorelist_down[i + 1] + "\n";
					i += 2;
				}
				GUI.Label(new Rect(Screen.width / 2 - (float)Screen.width * 0.4f, (float)Screen.height * 0.1f, (float)Screen.width * 0.8f, (float)Screen.height * 0.65f), whole_txt, content_style);
			}
			type = toggle_style;
			if ( lok_toggle  )
			{
				type = toggle_style_aktiv;
			}
			if ( GUI.Toggle(new Rect((float)Screen.width * 0.5f, (float)Screen.height * 0.01f, (float)Screen.width * 0.35f, (float)Screen.height * 0.1f), lok_toggle, "Local", type) )
			{
				lok_toggle = true;
				glob_toggle = false;
				// numsort sorts ascending and reverse turns that into highest first. This runs
				// again on every frame the local tab is shown.
				scores.Sort(this.numsort);
				scores.reverse();
				var x = scores.Count;
				// At most the top 10 entries are listed.
				if ( x > 10 )
				{
					x = 10;
				}
				for ( var i = 0; i < x; i++ )
				{
					object entry = scores[i];
					if ( !(entry is string) )
					{
						entry = RuntimeServices.Coerce(entry, typeof(string));
					}
					txt_score = (string)entry;
					// Shows "name,score" as "name  score" after its rank.
					txt_score = txt_score.Replace(",", "  ");
					txt_score = i + 1 + ". " + txt_score;
					whole_txt = whole_txt + txt_score + "\n";
				}
				GUI.Label(new Rect(Screen.width / 2 - (float)Screen.width * 0.4f, (float)Screen.height * 0.1f, (float)Screen.width * 0.8f, (float)Screen.height * 0.65f), whole_txt, content_style);
			}
			if ( GUI.Button(new Rect(Screen.width / 2 - 0.3f * (float)Screen.width, Screen.height / 2 + 0.3f * (float)Screen.height, 0.6f * (float)Screen.width, 0.15f * (float)Screen.height), "Back", button_style) )
			{
				hauptmenu = true;
				highscore = false;
				ad_show();
			}
		}
		GUI.Label(new Rect((float)Screen.width * 0.01f, (float)Screen.height * 0.95f, (float)Screen.width, (float)Screen.height * 0.03f), "A Pinecone Game, Version 1.0.0 ", version_style);
	}
	public virtual void  ad_show (  )
	{
		var zahl = UnityEngine.Random.Range(0, 3);
		if ( zahl == 0  )
		{
			AdBuddizBinding.showAd();
		}
	}
	/// <summary>
	/// Compares two "name,score" entries by the integer after the first comma. For example, "x,30"
	/// against "y,20" returns 10, so x sorts after y before the reverse.
	/// </summary>
	public virtual  int  numsort( string a, string b  )
	{
		var parts = a.Split(new string[]{","}, System.StringSplitOptions.None);
		var parts2 = b.Split(new string[]{","}, System.StringSplitOptions.None);
		var a1 = UnityBuiltins.parseInt(parts[1]);
		var b1 = UnityBuiltins.parseInt(parts2[1]);
		return a1 - b1;
	}
	public virtual IEnumerator  score_download (  )
	{
		// The request sends a fixed form field; only the response text is used.
		var form = new WWWForm();
		form.AddField("name", "nothing");
		var link = new WWW("http://scores.example/knife/get_score.php", form);
		yield return link;
		if ( !String.IsNullOrEmpty(link.error) )
		{
			UnityEngine.Debug.Log("Error downloading: " + link.error);
		}
		else
		{
			down_string = link.text;
			UnityEngine.Debug.Log(link.text);
		}
	}
	public virtual void  Main (  )
	{
	}
}
