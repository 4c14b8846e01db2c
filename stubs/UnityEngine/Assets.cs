// Stand-in for the Unity engine's components and assets: sound (no device: state only),
// renderers, textures, sprites, colliders, cameras, text assets and web loads.
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float playsUntil = -1f;

		// A clip plays for its length, a looped one until stopped.
		public bool isPlaying { get { return playsUntil >= 0f && (loop || Time.time < playsUntil); } }

		public void Play() { playsUntil = clip == null ? -1f : Time.time + clip.length; }
		public void Stop() { playsUntil = -1f; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public void SetWidth(float start, float end) { }
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public class BoxCollider : Behaviour { }

	public class Camera : Behaviour
	{
		public static Camera main { get { return Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset;
	}

	public class WWW
	{
		public AssetBundle assetBundle;

		public WWW(string url) { }
	}
}
