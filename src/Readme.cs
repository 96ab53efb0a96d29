using UnityEngine;

// Simple asset type that just references the readme and displays it's content
public class Readme : ScriptableObject {
	public Texture2D icon;
	public string title;
	public Section[] sections;
	public bool loadedLayout;

	/// <summary>
	/// Serializable so Unity can store sections inside the asset.
	/// </summary>
	[System.Serializable]
	public class Section {
		public string heading, text, linkText, url;
	}
}
