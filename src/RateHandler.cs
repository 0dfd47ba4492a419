/*
 * Builds and runs a three-button rating prompt drawn in world space at the main camera's current
 * height. Start calls RateMe, which creates a white panel, a half-transparent black shadow, a
 * title, body text and three button labels, and keeps them in static fields that Update then
 * reads. Update hit-tests the first touch on the frame it begins against the button centres. The
 * left button marks the review as handled and saves, the middle one increments Main.PlayCount, and
 * the right one opens the store page and also saves. Each choice destroys all dialog parts and
 * this object and sets Main.trigger1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateHandler : MonoBehaviour {

	/// <summary>
	/// These are static so RateMe can build the dialog without an instance. Update reads them, so
	/// RateMe must have run first, which Start ensures.
	/// </summary>
	public static GameObject Android_dialog;
	public static GameObject Android_dialog_shadow;
	public static GameObject Android_dialog_title;
	public static GameObject Android_dialog_content;
	/// <summary>
	/// Indexes 0, 1 and 2 are the left, middle and right buttons.
	/// </summary>
	public static GameObject[] Android_dialog_button = new GameObject[3];
	private bool _touch_touched = false;
	private bool _touch_began = false;
	private bool _touch_ended = false;
	/// <summary>
	/// World position of the first touch, refreshed on each frame that has a touch.
	/// </summary>
	private Vector3 _touch_pos = Vector3.zero;
	// Use this for initialization
	void Start () {
		RateMe();
		
	}
	
	public static void RateMe()
	{
		Vector3 Scale;
		// Each 1x1 texture becomes a one-pixel sprite at 1 pixel per unit, so the sprite is one
		// world unit square and localScale sets its size directly.
		Texture2D texture = new Texture2D(1,1);
		Color clr = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		Texture2D texture2 = new Texture2D(1,1);
		Color clr2 = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		Color color = new Color(1f, 1f, 1f, 1f);
		// Button text colour is 17/255, 155/255, 141/255 in RGB.
		color.r = 17f / 255f;
		color.g = 155f / 255f;
		color.b = 141f / 255f;//11 9b 8d
		Font robotoBold = ResourcesHandler.font_bold;
		Font robotoRegular = ResourcesHandler.font_regular;

		Android_dialog = new GameObject ();
		texture.SetPixel (0, 0, clr);
		texture.Apply ();
		Android_dialog.AddComponent<SpriteRenderer> ().sprite = Sprite.Create (texture, new Rect (0.0f, 0.0f, 1.0f, 1.0f), new Vector2 (0.5f, 0.5f), 1.0f);
		// The panel is 7.68 by 3.84 world units.
		Scale.x = 7.6800003f;
		Scale.y = 3.8400002f;
		Scale.z = 1.00f;
		Android_dialog.transform.localScale = Scale;
		// Scale is reused as a scratch vector for positions, scales and sizes. Here it centres the
		// panel on x = 0 at the camera's height.
		Scale.x = 0.00f;
		Scale.y = Camera.main.transform.position.y;
		Scale.z = -19.2f;
		Android_dialog.transform.position = Scale;

		Android_dialog_shadow = new GameObject ();
		clr2.a = 0.5f;
		texture2.SetPixel (0, 0, clr2);
		texture2.Apply ();
		Android_dialog_shadow.AddComponent<SpriteRenderer> ().sprite = Sprite.Create (texture2, new Rect (0.0f, 0.0f, 1.0f, 1.0f), new Vector2 (0.5f, 0.5f), 1.0f);
		// The shadow sits 0.1 to the right of and 0.1 below the panel, with the same scale. The z
		// values -19.1, -19.2 and -19.3 stack the shadow, the panel and the text.
		Scale.x += 0.1f;
		Scale.y -= 0.1f;
		Scale.z = -19.1f;
		Android_dialog_shadow.transform.position = Scale;
		Scale = Android_dialog.transform.localScale;
		Android_dialog_shadow.transform.localScale = Scale;

		Android_dialog_title = new GameObject ();
		Android_dialog_title.AddComponent<Canvas> ().renderMode = RenderMode.WorldSpace;
		Android_dialog_title.AddComponent<Text> ().font = robotoBold;
		Android_dialog_title.GetComponent<Text> ().fontSize = 6;
		Android_dialog_title.GetComponent<Text> ().color = Color.black;
		Android_dialog_title.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		// Z keeps the value 1 from the panel scale copied above. A 0.1 scale turns the 69.12 by
		// 7.68 rect into 6.912 by 0.768 world units, slightly narrower than the panel.
		Scale.x = 0.1f;
		Scale.y = 0.1f;
		Android_dialog_title.GetComponent<RectTransform> ().transform.localScale = Scale;
		Scale.x = 69.12f;
		Scale.y = 7.6800003f;
		Android_dialog_title.GetComponent<RectTransform> ().sizeDelta = Scale;
		Scale.x = 0.00f;
		// The title sits 1.344 above the panel centre, inside its top edge at +1.92.
		Scale.y = 1.344f + Camera.main.transform.position.y;
		Scale.z = -19.3f;
		Android_dialog_title.transform.position = Scale;

		Android_dialog_content = new GameObject ();
		Android_dialog_content.AddComponent<Canvas> ().renderMode = RenderMode.WorldSpace;
		Android_dialog_content.AddComponent<CanvasScaler> ().screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
		Android_dialog_content.AddComponent<Text> ().font = robotoRegular;
		Android_dialog_content.GetComponent<Text> ().fontSize = 4;
		Android_dialog_content.GetComponent<Text> ().color = Color.black;
		Android_dialog_content.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		// This changes the filter mode on the regular font's material texture, so it reaches
		// beyond this one Text component.
		Android_dialog_content.GetComponent<Text> ().font.material.mainTexture.filterMode = FilterMode.Point;
		Scale.x = 0.1f;
		Scale.y = 0.1f;
		Android_dialog_content.GetComponent<RectTransform> ().transform.localScale = Scale;
		Scale.x = 69.12f;
		// At a 0.1 scale, the body rect is 6.912 by 1.536 world units, centred on the panel.
		Scale.y = 15.360001f;
		Android_dialog_content.GetComponent<RectTransform> ().sizeDelta = Scale;
		Scale.x = 0.00f;
		Scale.y = Camera.main.transform.position.y;
		Scale.z = -19.3f;
		Android_dialog_content.transform.position = Scale;

		for (int i = 0; i < 3; i++) {
			Android_dialog_button [i] = new GameObject ();
			Android_dialog_button [i].AddComponent<Canvas> ().renderMode = RenderMode.WorldSpace;
			Android_dialog_button [i].AddComponent<Text> ().font = robotoBold;
			Android_dialog_button [i].GetComponent<Text> ().fontSize = 4;
			Android_dialog_button [i].GetComponent<Text> ().color = color;
			Android_dialog_button [i].GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
			Scale.x = 0.1f;
			Scale.y = 0.1f;
			Android_dialog_button [i].GetComponent<RectTransform> ().transform.localScale = Scale;
			// Each button rect is 1.344 by 0.576 world units.
			Scale.x = 13.440001f;
			Scale.y = 5.76f;
			Android_dialog_button [i].GetComponent<RectTransform> ().sizeDelta = Scale;
		}

		// The buttons sit in a row 1.344 below the panel centre, at x = -0.96, 0.96 and 2.88,
		// which puts their centres 1.92 apart.
		Scale.x = -0.96000004f;
		Scale.y = -1.344f + Camera.main.transform.position.y;
		Scale.z = -19.3f;
		Android_dialog_button [0].transform.position = Scale;

		Scale.x = 0.96000004f;
		Android_dialog_button [1].transform.position = Scale;

		Scale.x = 2.88f;
		Android_dialog_button [2].transform.position = Scale;

		// A Korean system language gets Korean labels; every other language gets the English ones.
		if (Application.systemLanguage == SystemLanguage.Korean) {
			Android_dialog_title.GetComponent<Text> ().text = "응원해 주세요!";
			Android_dialog_content.GetComponent<Text> ().text = "스토어에서 별점과 리뷰를 주시면\n저희에게 큰 힘이 됩니다! ^^/";
			Android_dialog_button [0].GetComponent<Text> ().text = "안해요";
			Android_dialog_button [1].GetComponent<Text> ().text = "나중에";
			Android_dialog_button [2].GetComponent<Text> ().text = "좋아요";
		} else {
			Android_dialog_title.GetComponent<Text> ().text = "ENJOYING THIS GAME?";
			Android_dialog_content.GetComponent<Text> ().text = "Please rate it on the store\nand write a review :D";
			Android_dialog_button [0].GetComponent<Text> ().text = "NEVER";
			Android_dialog_button [1].GetComponent<Text> ().text = "LATER";
			Android_dialog_button [2].GetComponent<Text> ().text = "OK";
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		// The flags are cleared each frame, so a touch only counts on the frame in which its phase
		// is reported.
		_touch_touched = false;
		_touch_began = false;
		_touch_ended = false;
		if (Input.touchCount > 0) {
			_touch_touched = true;
			// Only the x and y of this point are compared below.
			_touch_pos = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				_touch_began = true;
			}
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				_touch_ended = true;
			}
		}

		// A hit needs the touch to be within 0.2 vertically of the button row and within 0.4
		// horizontally of one centre. With centres 1.92 apart, these boxes cannot overlap. For
		// example, a touch at x = 1.2 is 0.24 from the middle centre and 2.16 from the left one,
		// so only the middle branch runs.
		if (_touch_began) {
			if (Mathf.Abs(_touch_pos.y - Android_dialog_button [0].transform.position.y) < 0.2f) {
				if (Mathf.Abs (_touch_pos.x - Android_dialog_button [0].transform.position.x) < 0.4f) {
					// Unity defers Destroy to the end of the frame, so the later branches can
					// still read the button positions.
					Destroy (Android_dialog);
					Destroy (Android_dialog_shadow);
					Destroy (Android_dialog_title);
					Destroy (Android_dialog_content);
					Destroy (Android_dialog_button [0]);
					Destroy (Android_dialog_button [1]);
					Destroy (Android_dialog_button [2]);
					// Setting review to 1 and saving records that the prompt was answered.
					IAPHandler.review = 1;
					IAPHandler.SaveData ();
					Main.trigger1 = true;
					Destroy (gameObject);
				}
				if (Mathf.Abs (_touch_pos.x - Android_dialog_button [1].transform.position.x) < 0.4f) {
					Destroy (Android_dialog);
					Destroy (Android_dialog_shadow);
					Destroy (Android_dialog_title);
					Destroy (Android_dialog_content);
					Destroy (Android_dialog_button [0]);
					Destroy (Android_dialog_button [1]);
					Destroy (Android_dialog_button [2]);
					// The middle button only counts another play and leaves review unchanged.
					Main.PlayCount++;
					Main.trigger1 = true;
					Destroy (gameObject);
				}
				if (Mathf.Abs (_touch_pos.x - Android_dialog_button [2].transform.position.x) < 0.4f) {
					// Opens the app's store listing through the market URL scheme, then closes the
					// dialog like the left button does.
					Application.OpenURL ("market://details?id=com.PrisaNex.NightyNight");
					Destroy (Android_dialog);
					Destroy (Android_dialog_shadow);
					Destroy (Android_dialog_title);
					Destroy (Android_dialog_content);
					Destroy (Android_dialog_button [0]);
					Destroy (Android_dialog_button [1]);
					Destroy (Android_dialog_button [2]);
					IAPHandler.review = 1;
					IAPHandler.SaveData ();
					Main.trigger1 = true;
					Destroy (gameObject);
				}
			}
		}
	}
}
