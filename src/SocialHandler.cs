/*
 * Persists across scenes and, on start, writes t_sharePic as a PNG to a file in the persistent
 * data path.
 */
using UnityEngine;
using System.IO;

public class SocialHandler : MonoBehaviour {
	
	internal static SocialHandler Instance;

	TweetLocation en_tweetLocation;
	public Texture2D t_sharePic;
	string imagePath;


	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad( gameObject );
	}
	void Start () 
	{
		imagePath = Path.Combine( Application.persistentDataPath, "sharePic");
		File.WriteAllBytes( imagePath, t_sharePic.EncodeToPNG() );
	}

	public void Share()
	{
		
	}
}
