// Stands in for the AssetBundles manager: loads at once through the Resources stand-in, from the folder named after the bundle.
using System.Collections;

namespace AssetBundles
{
	public static class AssetBundleManager
	{
		// Loads go through Resources: there is no source address to keep.
		public static void SetSourceAssetBundleURL(string url)
		{
		}

		public static AssetBundleLoadManifestOperation Initialize()
		{
			return new AssetBundleLoadManifestOperation();
		}

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundleName, string assetName, System.Type type)
		{
			return new AssetBundleLoadAssetOperation(UnityEngine.Resources.Load(bundleName + "/" + assetName, type));
		}
	}

	public class AssetBundleLoadManifestOperation : IEnumerator
	{
		object IEnumerator.Current => null;
		bool IEnumerator.MoveNext() => false;
		void IEnumerator.Reset() { }
	}

	public class AssetBundleLoadAssetOperation : IEnumerator
	{
		UnityEngine.Object asset;

		internal AssetBundleLoadAssetOperation(UnityEngine.Object asset)
		{
			this.asset = asset;
		}

		public T GetAsset<T>() where T : UnityEngine.Object
		{
			return asset as T;
		}

		object IEnumerator.Current => null;
		bool IEnumerator.MoveNext() => false;
		void IEnumerator.Reset() { }
	}
}
