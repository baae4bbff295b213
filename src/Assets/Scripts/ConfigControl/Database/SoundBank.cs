/*
 * Maps string tags to audio clips in an editable asset. GetClip scans keyClips in order and
 * returns the first entry whose tag matches exactly.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SoundBank", menuName = "Db/Soundbank")]
public class SoundBank : ScriptableObject
{
    public List<StringKeyAudioClip> keyClips;

    /// <summary>
    /// With no match, clip is left null and the method returns false.
    /// </summary>
    public bool GetClip(string _tag, out AudioClip clip)
    {
        clip = null;
        for ( int i=0; i < keyClips.Count; i ++ )
        {
            if ( keyClips[i].accessTag.Equals(_tag))
            {
                clip = keyClips[i].audioClip;
                return true;
            }
        }
        return false;
    }
}

[System.Serializable]
public class StringKeyAudioClip
{
    public string accessTag;
    public AudioClip audioClip;
}
