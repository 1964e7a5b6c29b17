// Stands in for the Everyplay plug-in (gameplay recording and sharing): VideoRecordHandler's calls.
// It keeps the recorder's state (recording, face-camera session, metadata, views opened); nothing is filmed.
using System;
using System.Collections.Generic;

public static class Everyplay
{
	private static Action<bool> s_readyForRecording;
	private static bool b_recording;
	private static bool b_hasVideo;
	private static bool b_faceCamPermission;
	private static readonly Dictionary<string, object> d_metadata = new Dictionary<string, object>();

	// Whether recording is possible. The recorder is ready from the start, so each listener is told so
	// (true) when it subscribes.
	public static event Action<bool> ReadyForRecording
	{
		add
		{
			s_readyForRecording += value;
			if( value != null ) value( IsSupported() );
		}
		remove { s_readyForRecording -= value; }
	}

	// The player's answer to FaceCamRequestRecordingPermission.
	public static event Action<bool> FaceCamRecordingPermission;

	// For tests to read: whether a face-camera session runs.
	public static bool FaceCamSessionRunning { get; private set; }
	// For tests to read: the metadata set for the recording.
	public static IReadOnlyDictionary<string, object> Metadata { get { return d_metadata; } }
	// For tests to read: whether the sharing view was opened (ShowSharingModal with a recorded video).
	public static bool SharingModalOpened { get; private set; }
	// For tests to read: whether the videos view was opened (Show).
	public static bool VideosViewOpened { get; private set; }

	// Only tests call this: what the player answers when the face-camera permission is asked (default: refused).
	public static void SetFaceCamPermission( bool granted )
	{
		b_faceCamPermission = granted;
	}

	// Only tests call this: not recording, no video, no session, no metadata, no view opened, permission
	// refused, every listener dropped (scripts destroyed by Engine.Reset never unsubscribed).
	public static void Reset()
	{
		b_recording = false;
		b_hasVideo = false;
		b_faceCamPermission = false;
		d_metadata.Clear();
		FaceCamSessionRunning = false;
		SharingModalOpened = false;
		VideosViewOpened = false;
		s_readyForRecording = null;
		FaceCamRecordingPermission = null;
	}

	// Whether this device can record: the stand-in keeps a recording's state, so yes.
	public static bool IsSupported()
	{
		return true;
	}

	// Whether a recording runs (between StartRecording and StopRecording).
	public static bool IsRecording()
	{
		return b_recording;
	}

	// Starts a recording (a new video; the metadata is the new video's).
	public static void StartRecording()
	{
		if( b_recording ) return;
		b_recording = true;
		d_metadata.Clear();
	}

	// Stops the recording; the video is there to share.
	public static void StopRecording()
	{
		if( !b_recording ) return;
		b_recording = false;
		b_hasVideo = true;
	}

	// Starts a face-camera session.
	public static void FaceCamStartSession()
	{
		FaceCamSessionRunning = true;
	}

	// Stops the face-camera session.
	public static void FaceCamStopSession()
	{
		FaceCamSessionRunning = false;
	}

	// Asks the player for the camera and microphone; the answer comes through FaceCamRecordingPermission.
	public static void FaceCamRequestRecordingPermission()
	{
		if( FaceCamRecordingPermission != null ) FaceCamRecordingPermission( b_faceCamPermission );
	}

	// Attaches a value to the video (kept in Metadata).
	public static void SetMetadata( string key, object value )
	{
		d_metadata[key] = value;
	}

	// Opens the view that shares the last recorded video (only if there is one).
	public static void ShowSharingModal()
	{
		if( b_hasVideo ) SharingModalOpened = true;
	}

	// Opens the Everyplay videos view.
	public static void Show()
	{
		VideosViewOpened = true;
	}
}
