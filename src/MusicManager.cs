/*
 * Plays the serialized tracks back to back without end through an AudioSource it adds at start,
 * and rebuilds the array from Randomized() before every pass. Each track is stored in
 * CurrentMusicTrack and announced through MusicTrackChange before it plays, so listeners can read
 * it. MusicTrack pairs a title with its clip.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;

public class MusicManager : BetterMonoBehaviourSingleton<MusicManager>
{
    [SerializeField]
    private MusicTrack[] _musicTracks;

    private AudioSource _audioSource;

    [HideInInspector]
    public MusicTrack CurrentMusicTrack;

    public MusicTrack[] Tracks
    {
        get { return _musicTracks; }
    }

    public event System.Action MusicTrackChange;

    private IEnumerator Start()
    {
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.volume = 0.2f;
        // Waiting until the end of the first frame lets other components' Start methods, which may
        // subscribe to MusicTrackChange, run before the first event fires.
        yield return new WaitForEndOfFrame();
        while (true)
        {
            _musicTracks = _musicTracks.Randomized().ToArray();
            foreach (MusicTrack track in _musicTracks)
            {
                CurrentMusicTrack = track;
                if (MusicTrackChange != null)
                {
                    MusicTrackChange();
                }
                _audioSource.clip = CurrentMusicTrack.Clip;
                _audioSource.Play();
                // Waits out the clip's full length before moving on to the next track.
                yield return new WaitForSeconds(CurrentMusicTrack.Clip.length);
            }
        }
    }

    public string License
    {
        get
        {
            return
                "Licensed under Creative Commons: By Attribution 3.0 http://creativecommons.org/licenses/by/3.0/";
        }
    }
}

[System.Serializable]
public class MusicTrack
{
    public string Title;
    public AudioClip Clip;

    public string TitleFull
    {
        get { return Title + " Kevin MacLeod (incompetech.com)"; }
    }

    public MusicTrack(string title, AudioClip clip)
    {
        Title = title;
        Clip = clip;
    }
}
