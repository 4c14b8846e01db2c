// Stand-in for the NGUI user interface library: widgets, labels, sprites, the scroll view with
// its spring, the position tween and NGUITools. Nothing is drawn; the start prints the screen.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	// Sizes a widget to its art; with blank placeholder art its size stays.
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : Object { }

public class UIButton : MonoBehaviour { }

public class UIEventTrigger : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	public System.Action onMomentumMove;
	public System.Action onStoppedMoving;
}

// Moves its object towards the target each frame, faster for a higher strength, then tells the
// object's scroll view that it stopped.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		var pos = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((pos - target).magnitude < 0.1f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
		var scrollView = GetComponent<UIScrollView>();
		if (!enabled && scrollView != null && scrollView.onStoppedMoving != null)
			scrollView.onStoppedMoving();
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		transform.localPosition = from;
	}

	void Update()
	{
		factor = Mathf.Clamp(factor + Time.deltaTime / duration, 0f, 1f);
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if (factor >= 1f)
			enabled = false;
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
	{
		var child = new GameObject("Sprite");
		child.transform.parent = go.transform;
		var sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		sprite.depth = depth;
		return sprite;
	}
}
