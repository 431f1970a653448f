/*
 * Dims the cached child sprites while pressed and restores their starting colors on release; Start
 * must run first to fill the arrays.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public GameObject[] childs;
	private Color[] startColors;
	private Color[] secondColors;
	private SpriteRenderer[] sprites;
	private int l;
	public float DimFactor = 0.25f;
	// Use this for initialization
	void Start () {
		l = childs.Length;
		sprites = new SpriteRenderer[l];
		startColors = new Color[l];
		secondColors = new Color[l];
		for (int i = 0; i < l; i++) {
			sprites[i] = childs[i].GetComponent<SpriteRenderer>();
			startColors[i] = sprites[i].color;
			// The pressed color keeps the original RGB with alpha fixed at 0.75.
			secondColors[i] = new Color(startColors[i].r, startColors[i].g,startColors[i].b, 0.75f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	public void BDown () {
		for (int i = 0; i < l; i++) {
			// Only fully opaque sprites switch, so repeated BDown calls and already translucent
			// children are left unchanged.
			if (sprites [i].color.a == 1f) {
				sprites[i].color = secondColors[i];
			}
		}
	}

	public void PressUp () {
				for (int i = 0; i < l; i++) {
						sprites [i].color = startColors [i];
		}
	}
}
