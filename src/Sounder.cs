/*
 * Plays named sound clips through a small pool of child AudioSources. The first access to Instance
 * finds the scene's Sounder and runs Init. Init builds the name-to-clip map from the serialized
 * list, prepares the pool, then reloads every clip under Resources/Sounds and replaces that map.
 * Play and PlayLoop take the first idle source, or overwrite a random one when all are busy; Stop,
 * IsPlaying and StopAll search the same pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class AudioLibraryItem
{
    public AudioClip Clip;
    public string NameClip;

    public AudioLibraryItem(AudioClip clip, string name)
    {
        Clip = clip;
        NameClip = name;
    }
}

public class Sounder : MonoBehaviour
{
    private static Sounder instance = null;
    public static Sounder Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Sounder>();
                instance.Init();
            }

            return instance;
        }
    }

    private void Init()
    {
        Debug.Log("Sounder Awake");
        instance = this;
        initClips();
        InitSources();
        InitLibrary();
    }

    public List<AudioClip> AudioClipsLibrary;
    public Dictionary<string, AudioClip> AClips;
    public List<AudioLibraryItem> Library;

    private AudioSource[] sources;
    public int SourcesCount = 5;



    [ContextMenu("Initit Library")]
    public void InitLibrary()
    {
        AudioClipsLibrary = Resources.LoadAll<AudioClip>("Sounds").ToList();
        AClips = new Dictionary<string, AudioClip>();
        Library = new List<AudioLibraryItem>();
        foreach (var clip in AudioClipsLibrary)
        {
            // Dictionary.Add throws on a duplicate key, so no two loaded clips may share a name.
            AClips.Add(clip.name, clip);
            Library.Add(new AudioLibraryItem(clip, clip.name));
        }
    }

    private void initClips()
    {
        // An empty serialized list only logs an error here; InitLibrary fills the map afterwards
        // anyway.
        if (AudioClipsLibrary.Count == 0)
        {
            Debug.LogError("<b>Sounder:</b> Audio Clips Library is <b>Empty</b>");
            return;
        }

        AClips = new Dictionary<string, AudioClip>();
        foreach (var clip in AudioClipsLibrary)
        {
            AClips.Add(clip.name, clip);
        }
    }

    [ContextMenu("Init Sources")]
    public void InitSources()
    {
        // The pool is rebuilt only when the child count differs. With SourcesCount 5 and 3
        // children, all 3 are destroyed and 5 new sources are made; otherwise the existing
        // children's sources are reused.
        if (transform.childCount != SourcesCount)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }

            sources = new AudioSource[SourcesCount];
            for (int i = 0; i < SourcesCount; i++)
            {
                GameObject go = new GameObject("Source" + (i + 1));
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;
                sources[i] = go.AddComponent<AudioSource>();
                sources[i].playOnAwake = false;
                sources[i].loop = false;
            }
        }
        else
        {
            sources = GetComponentsInChildren<AudioSource>();
        }
    }

    public void Play(string name)
    {
        Play(name, 1f);
    }

    public void Play(string name, float volume)
    {
        // An unknown name throws KeyNotFoundException, in the same way as in IsPlaying and
        // PlayLoop.
        AudioClip clip = AClips[name];
        for (int i = 0; i < sources.Length; i++)
        {
            if (!sources[i].isPlaying)
            {
                sources[i].clip = clip;
                sources[i].loop = false;
                sources[i].volume = volume;
                sources[i].Play();
                return;
            }
        }
        //Random sound if all sources busy
        AudioSource src = sources[UnityEngine.Random.Range(0, SourcesCount)];
        // The chosen source is cut off mid-sound and restarted with the new clip.
        src.clip = clip;
        src.loop = false;
        src.volume = volume;
        src.Play();
    }

    public bool IsPlaying(string name)
    {
        // Matches by clip reference, so any pooled source still playing that clip counts.
        AudioClip clip = AClips[name];
        for (int i = 0; i < sources.Length; i++)
        {
            if (sources[i].clip == clip && sources[i].isPlaying)
            {
                return true;
            }
        }

        return false;
    }

    public void PlayLoop(string name)
    {
        AudioClip clip = AClips[name];
        for (int i = 0; i < sources.Length; i++)
        {
            if (!sources[i].isPlaying)
            {
                sources[i].clip = clip;
                // Play sets loop back to false when it reuses this source.
                sources[i].loop = true;
                // Looping sounds always play at full volume.
                sources[i].volume = 1f;
                sources[i].Play();
                return;
            }
        }
        //Random sound if all sources busy
        AudioSource src = sources[UnityEngine.Random.Range(0, SourcesCount)];
        src.clip = clip;
        src.loop = true;
        src.volume = 1f;
        src.Play();
    }

    public void Stop(string Name)
    {
        for (int i = 0; i < sources.Length; i++)
        {
            // Matches by clip name rather than by reference, and stops every source holding that
            // clip.
            if (sources[i].clip != null && sources[i].clip.name == Name)
            {
                sources[i].Stop();
            }
        }
    }

    public void StopAll(bool inScene = false)
    {
        foreach (AudioSource src in sources)
        {
            src.Stop();
        }

        if (inScene)
        {
            // FindObjectsOfTypeAll also returns sources on inactive objects, so those are stopped
            // too.
            foreach (AudioSource src in FindObjectsOfTypeAll(typeof(AudioSource)))
            {
                src.Stop();
            }
        }
    }
}
