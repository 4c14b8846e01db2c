using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// A button of the scene: a click calls what the engine's button would (SendMessage), a long press
// calls holdMethod.
public class Click : MonoBehaviour
{
	public GameObject target;
	public string method;
	public string holdMethod;
	public object arg;
}

// Marks a panel or popup; it is open while active and, where given, while open() holds. An open
// popup that covers lets only its own buttons take a press.
public class Popup : MonoBehaviour
{
	public Func<bool> open;
	public bool covers;
}

// Does the engine's part for the start and the tests: launches, runs the typed commands and
// prints the open screen.
public static class Launcher
{
	public static string Launch(int? seed = null)
	{
		Engine.Reset();
		if (seed.HasValue)
			UnityEngine.Random.InitState(seed.Value);
		if (Engine.scenes.Count == 0)
			Scenes.Register();
		Engine.LoadScene(0);
		return Screen();
	}

	public static string Do(string command)
	{
		var scene = Engine.loadedScene;
		var parts = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		var arg = parts.Length > 1 ? parts[1] : "";
		float number;
		switch (parts.Length > 0 ? parts[0] : "")
		{
			case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number):
				Engine.Run(number);
				break;
			case "click":
			case "hold":
				var button = Buttons().FirstOrDefault(b => b.name == arg);
				if (button != null)
					button.target.SendMessage(parts[0] == "click" ? button.method : button.holdMethod, button.arg);
				else if (Engine.Objects.FirstOrDefault(o => o.name == arg && o.GetComponent<Click>() == null) is GameObject spawned)
					spawned.SendMessage("OnClick");
				else
					return "no button " + arg;
				Engine.Frame();
				break;
			case "key" when Enum.TryParse(arg, out KeyCode key):
				Input.PressKey(key);
				Engine.Frame();
				break;
			case "drag" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number):
				var scrollView = Engine.Objects.Select(o => o.GetComponent<UIScrollView>()).FirstOrDefault(s => s != null);
				if (scrollView == null)
					return "nothing to drag here";
				scrollView.transform.localPosition += Vector3.right * number;
				scrollView.onMomentumMove?.Invoke();
				var spring = scrollView.GetComponent<SpringPanel>();
				var stopped = spring == null || !spring.enabled;
				// Past the first or last page, the scroll view springs back to it.
				var position = scrollView.transform.localPosition;
				var pages = scrollView.GetComponentsInChildren<UIButton>().Select(b => 0f - b.transform.localPosition.x).ToArray();
				var inside = Mathf.Clamp(position.x, pages.Min(), pages.Max());
				if (stopped && inside != position.x)
					SpringPanel.Begin(scrollView.gameObject, new Vector3(inside, position.y, position.z), 13f);
				else if (stopped)
					scrollView.onStoppedMoving?.Invoke();
				Engine.Frame();
				break;
			case "quit":
				Engine.Quit();
				break;
			case "screen":
				break;
			default:
				return "commands: wait S, click NAME, hold NAME, key Escape, drag DX, screen, quit";
		}
		// A newly loaded scene gets its first frame (Start) before it is shown.
		if (scene != Engine.loadedScene && !Engine.quit)
			Engine.Frame();
		return Screen();
	}

	// The buttons that take a press: active, collider on, not inside a closed popup nor covered by an open one.
	static Click[] Buttons()
	{
		var cover = Engine.Objects.Select(o => o.GetComponent<Popup>()).FirstOrDefault(p => p != null && p.covers && p.open());
		var covered = cover?.GetComponentsInChildren<Click>();
		return Engine.Objects.Select(o => o.GetComponent<Click>())
			.Where(c => c != null && (c.GetComponent<BoxCollider>() == null || c.GetComponent<BoxCollider>().enabled)
				&& Shown(c.transform) && (covered == null || covered.Contains(c))).ToArray();
	}

	static bool Shown(Transform t)
	{
		var popup = t == null ? null : t.GetComponent<Popup>();
		return t == null || (popup == null || popup.open == null || popup.open()) && Shown(t.parent);
	}

	public static string Screen()
	{
		if (Engine.quit)
			return "[quit]";
		var s = new StringBuilder("[" + Application.loadedLevelName + "]\n");
		foreach (var go in Engine.Objects.ToArray())
		{
			var label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.text != "" && Shown(go.transform))
				s.Append(go.name + ": " + label.text + "\n");
			var sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.fillAmount < 1f)
				s.Append(go.name + ": fill " + sprite.fillAmount.ToString("0.00") + "\n");
			if (go.GetComponent<UIScrollView>() != null)
				s.Append(go.name + ": x " + go.transform.localPosition.x.ToString("0") + "\n");
		}
		var popups = Engine.Objects.Select(o => o.GetComponent<Popup>()).Where(p => p != null && (p.open == null || p.open()));
		s.Append("open: " + string.Join(", ", popups.Select(p => p.name)) + "\n");
		s.Append("buttons: " + string.Join(", ", Buttons().Select(b =>
			b.GetComponent<ButtonClass>() is ButtonClass bc ? b.name + "(" + bc.uiSprite.spriteName + ")" : b.name)) + "\n");
		var reels = Engine.Objects.Select(o => o.GetComponent<Line>()).Where(l => l != null).OrderBy(l => l.idx).ToArray();
		for (int row = 4; row >= 2 && reels.Length > 0; row--)
			s.Append(string.Join(" ", reels.Select(l => l.items[row].GetTileType().ToString().PadLeft(2))) + "\n");
		return s.ToString().TrimEnd('\n');
	}
}
