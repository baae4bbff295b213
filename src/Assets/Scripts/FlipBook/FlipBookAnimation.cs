/*
 * Loads a flipbook animation from a text asset of comma-separated rows and looks up each row's
 * frame name as a sprite in an atlas. Each row after the first gives a time in its first column,
 * which is divided by 60, and a sprite name in its second column. BuildFrames must run before
 * FrameTime, GetFrameSprite or FrameCount, because those read the list that it fills.
 */
using UnityEngine;
using UnityEngine.U2D;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "FAnimationData", menuName = "FAnimation/FAnimationData")]
public class FlipBookAnimation : ScriptableObject
{
    public TextAsset animationData;
    public SpriteAtlas animationAtlas;
    public bool loops;

    /// <summary>
    /// Stays null until BuildFrames runs, so calling the other methods first throws.
    /// </summary>
    List<AnimationFrame> frames;

    public FlipBookAnimation()
    {
    }

    public void BuildFrames()
    {
        frames = new List<AnimationFrame>();
        string[] lines = animationData.text.Split('\n');
        Debug.Log(lines.Length);
        // Starts at 1, which skips the first line of the text.
        for (int i = 1; i < lines.Length; i++)
        {
            // Skips empty lines and lines of a single character, such as a lone '\r' left when
            // Windows line endings are split on '\n'.
            if (lines[i].Length > 1)
            {
                
                AnimationFrame frame = new AnimationFrame();
                string line = lines[i];
                line = line.Replace("\n", string.Empty);
                char[] cs = line.ToCharArray();
                line = string.Empty;
                // Rebuilds the line without control characters, so a trailing '\r' doesn't reach
                // the parsed time or the name.
                for (int j = 0; j < cs.Length; j++)
                {
                    if (!char.IsControl(cs[j]))
                    {
                       line += cs[j];
                    }
                    
                }
                string[] vals = line.Split(',');
                // Strips quotes and the ".png" suffix, so a cell "walk3.png" in quotes becomes
                // walk3, the key used for the atlas lookup.
                string name = vals[1];
                name = name.Replace("\"", string.Empty);
                name = name.Replace(".png", string.Empty);

                string time = vals[0].Normalize().Replace("\"", string.Empty);
                frame.name = name;
                // A time cell of 30 gives 0.5. float.Parse uses the current culture and throws on
                // text that isn't a number.
                frame.time =  float.Parse(time) / 60.0f;
                frames.Add(frame);
            }

        }      
    }

    public float FrameTime(int frame)
    {
        return frames[frame].time;
    }

    public Sprite GetFrameSprite(int frame)
    {
        Debug.Log(animationAtlas.spriteCount);
        Debug.Log(animationAtlas.GetSprite("keengidle1")?.name);

        Debug.Log("keengidle1?" + frames[frame].name + "?");
        Debug.Log("keengidle1".Equals(frames[frame].name));
        Debug.Log(animationAtlas.GetSprite(frames[frame].name)?.name);
        // Returns null when the atlas has no sprite with that name.
        return animationAtlas.GetSprite(frames[frame].name);
    }

    public int FrameCount()
    {
        return frames.Count;
    }
    
}

[System.Serializable]
public class AnimationFrame
{
    public float time;
    public string name;

    public AnimationFrame()
    {
    }
}
