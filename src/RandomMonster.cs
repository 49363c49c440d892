/*
 * Fades a sprite in at a random position and rotation, then hides it again after a short random
 * wait. The cycle repeats on a long random wait, all driven by one countdown in Update.
 */
using UnityEngine;

public class RandomMonster : MonoBehaviour
{
	UISprite sprite;
	public int maxx = 760;
	public int maxy = 1400;
	
	private float nextShowTime = 10;
	void Start () 
	{
        sprite = this.gameObject.GetComponent<UISprite>();
        sprite.alpha = 0;
        // The sprite starts invisible, and the first appearance comes after 5–30 seconds.
        nextShowTime = BattleFuncion.GetRandom(5,30);
	}
	
	void Update () 
	{
        nextShowTime -= Time.deltaTime;
        // The current alpha decides the direction: a visible sprite is hidden and a hidden one is
        // shown.
        if (nextShowTime < 0)
        {
            if (sprite.alpha > 0)
            {
                hide();
            }
            else
            {
                show();
            }
        }
	}
	
	void show()
	{     
		// Subtracting half the range centres the position on zero: for maxx 760, x lands roughly
		// between -380 and 380.
		int rx = BattleFuncion.GetRandom(0,maxx) - maxx/2;
		int ry = BattleFuncion.GetRandom(0,maxy) - maxy/2;
		
		transform.localPosition = new Vector3(rx,ry,0);
		TweenAlpha fade = this.gameObject.GetComponent<TweenAlpha>();
		
		fade.from = 0;
		fade.to = 0.15f;
		fade.ResetToBeginning();
		fade.duration = 0.5f;
		fade.PlayForward();
        // A short 1–5 second wait, so the faint sprite (alpha 0.15) disappears soon after its
        // half-second fade-in.
        nextShowTime = BattleFuncion.GetRandom(1, 5);
        transform.localRotation = Quaternion.Euler(new Vector3(0,0,BattleFuncion.GetRandom(0,360)));
	}
	
	void hide()
	{
        // Hides instantly, without a tween, and then waits 5–30 seconds before the next showing.
        sprite.alpha = 0;
        nextShowTime = BattleFuncion.GetRandom(5, 30);
	}
}
