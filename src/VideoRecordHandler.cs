/*
 * Drives Everyplay gameplay recording from menu buttons: start and stop recording, share the last
 * clip, open the video list and toggle the face camera. The face camera choice and its permission
 * persist as PlayerPrefs ints of 0 or 1; Awake reads them and sets the on/off toggle objects. Init
 * runs on Start and on every scene load and matches the record, stop, share and videos controls to
 * whether Everyplay is recording. Button handlers return early while GameMenu reports active
 * transitions.
 */
using UnityEngine;

using UnityEngine.UI;

public class VideoRecordHandler : MonoBehaviour 
{
	//Static instance of this class
	internal static VideoRecordHandler Instance;

	private bool b_ready = false;
	private bool b_isSupported = false;
	private bool b_isRecordedVideo = false;

	private bool b_facecamEnabled = false;
	private bool b_facecamPermissionGranted = false;

	private string key;

	/// <summary>
	/// FeatureHandler.Instance must already be assigned when this Awake runs, since the toggle
	/// objects are set here.
	/// </summary>
	private void Awake()
	{
		Instance = this;

		//facecam enabled
		key = "facecamEnabled";
		// Missing keys are written as 0, so the face camera starts off and permission counts as
		// not granted.
		if( !PlayerPrefs.HasKey(key) ) PlayerPrefs.SetInt( key, 0 );
		b_facecamEnabled = PlayerPrefs.GetInt( key ) == 1;

		if( b_facecamEnabled )
		{
			FeatureHandler.Instance.go_facecamOn.SetActive( true );
			FeatureHandler.Instance.go_facecamOff.SetActive( false );
		}

		else
		{
			FeatureHandler.Instance.go_facecamOn.SetActive( false );
			FeatureHandler.Instance.go_facecamOff.SetActive( true );
		}

		//facecam recording permission granted
		key = "facecamPermissionGranted";
		if( !PlayerPrefs.HasKey(key) ) PlayerPrefs.SetInt( key, 0 );
		b_facecamPermissionGranted = PlayerPrefs.GetInt( key ) == 1;
	}

	private void Start()
	{
		Init();
	}

	private void OnLevelWasLoaded()
	{
		Init();
	}

	private void Init()
	{
		if( !Everyplay.IsRecording() )
		{
			FeatureHandler.Instance.go_stopBtn.SetActive( false );

			// Share stays dimmed until StopRecording has run on this instance; b_isRecordedVideo
			// is not saved between runs.
			if( !b_isRecordedVideo )
				FeatureHandler.Instance.cg_share.alpha = 0.5f;
		}

		else
		{
			FeatureHandler.Instance.go_recordBtn.SetActive( false );
			FeatureHandler.Instance.go_stopBtn.SetActive( true );
			FeatureHandler.Instance.cg_share.alpha = 0.5f;
			FeatureHandler.Instance.cg_videos.alpha = 0.5f;
		}
	}

	private void OnEnable()
	{
		b_isSupported = Everyplay.IsSupported();
		Everyplay.ReadyForRecording += HandleReadyForRecording;
		Everyplay.FaceCamRecordingPermission += CheckForRecordingPermission;
	}

	private void OnDisable()
	{
		Everyplay.ReadyForRecording -= HandleReadyForRecording;
		Everyplay.FaceCamRecordingPermission -= CheckForRecordingPermission;
	}

	private void HandleReadyForRecording(bool enabled)
	{
		b_ready = enabled;
	}

	/// <summary>
	/// Answers the permission request made in TurnonFacecam. On a grant the value is saved and
	/// TurnonFacecam runs again, now taking its enable branch; on a refusal the face camera stays
	/// off.
	/// </summary>
	private void CheckForRecordingPermission(bool granted)
	{
		if( granted )
		{
			b_facecamPermissionGranted = true;
			key = "facecamPermissionGranted";
			PlayerPrefs.SetInt( key, 1 );
			TurnonFacecam();
		}

		else
		{
			key = "facecamPermissionGranted";
			PlayerPrefs.SetInt( key, 0 );
		}
	}

	public void TurnoffFacecam()
	{
		FeatureHandler.Instance.go_facecamOn.SetActive( false );
		FeatureHandler.Instance.go_facecamOff.SetActive( true );

		b_facecamEnabled = false;
		key = "facecamEnabled";
		PlayerPrefs.SetInt( key, 0 );
	}

	public void TurnonFacecam()
	{
		key = "facecamPermissionGranted";
		// Reads the saved flag rather than b_facecamPermissionGranted.
		if( PlayerPrefs.GetInt( key ) == 0 )
		{
			Everyplay.FaceCamRequestRecordingPermission();
		}

		else
		{
			FeatureHandler.Instance.go_facecamOn.SetActive( true );
			FeatureHandler.Instance.go_facecamOff.SetActive( false );

			b_facecamEnabled = true;
			key = "facecamEnabled";
			PlayerPrefs.SetInt( key, 1 );
		}
	}

	public void StartRecording()
	{
		if( GameMenu.Instance.ActiveTransitions > 0 ) return;

		FeatureHandler.Instance.go_recordBtn.SetActive( false );
		FeatureHandler.Instance.go_stopBtn.SetActive( true );

        FeatureHandler.Instance.cg_share.alpha = 0.5f;
        FeatureHandler.Instance.cg_videos.alpha = 0.5f;

		// A face camera session starts only when that option is enabled, and before recording
		// begins.
		if( b_facecamEnabled ) Everyplay.FaceCamStartSession();
		Everyplay.StartRecording();

		GameMenu.Instance.PlaySound(GameMenuSound.Button);
	}
	
	public void StopRecording()
	{
		if( GameMenu.Instance.ActiveTransitions > 0 ) return;

		if( b_facecamEnabled ) Everyplay.FaceCamStopSession();
		Everyplay.StopRecording();

		// Attaches the PlayerPrefs value stored under GeckosSavedLastSession as clip metadata;
		// GetInt yields 0 when the key is absent.
		Everyplay.SetMetadata("Geckos saved", PlayerPrefs.GetInt("GeckosSavedLastSession"));

		b_isRecordedVideo = true;

		FeatureHandler.Instance.go_recordBtn.SetActive( true );
		FeatureHandler.Instance.go_stopBtn.SetActive( false );
		FeatureHandler.Instance.cg_share.alpha = 1f;
		FeatureHandler.Instance.cg_videos.alpha = 1f;

		GameMenu.Instance.PlaySound(GameMenuSound.Button);
	}

	public void ShareVideo()
	{
		if( GameMenu.Instance.ActiveTransitions > 0 ) return;
		if( Everyplay.IsRecording() ) return;
		// Sharing needs a finished clip and no recording in progress.
		if( !b_isRecordedVideo ) return;

		Everyplay.ShowSharingModal();
		GameMenu.Instance.PlaySound(GameMenuSound.Button);
	}

	public void EveryplayVideos()
	{
		if( GameMenu.Instance.ActiveTransitions > 0 ) return;
		if( Everyplay.IsRecording() ) return;

		Everyplay.Show();
		GameMenu.Instance.PlaySound(GameMenuSound.Button);
	}

	public void BtnClose()
	{
		if( GameMenu.Instance.ActiveTransitions > 0 ) return;

		GameMenu.Instance.ChangeGUI( MainMenuState.Main );
		GameMenu.Instance.PlaySound(GameMenuSound.Button);
	}
}
