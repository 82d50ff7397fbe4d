/*
 * Turns a string of two comma-separated integers into a call on one of the serialized
 * AnimationPlayers. Play takes the string form and PlayAnimation takes the two numbers directly.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ChapterController : MonoBehaviour
{
    [SerializeField]
    private AnimationPlayer[] animationPlayers;

    public void Play(string key)
    {
        if (this.animationPlayers == null)
        {
            return;
        }

        string keyComma = ",";
        string[] keys = key.Split(keyComma.ToCharArray());

        // The input must split into exactly two parts on a comma; "1,3" plays clip 3 on player 1,
        // while "1" or "1,3,5" does nothing.
        if (keys.Length != 2)
        {
            return;
        }

        int index = -1;
        int clipIndex = -1;

        // Both parts must parse as integers, so "1,a" plays nothing.
        if (int.TryParse(keys[0], out index)
            && int.TryParse(keys[1], out clipIndex))
        {
            this.PlayAnimation(index, clipIndex);
        }
    }

    public void PlayAnimation(int animationIndex, int clipIndex)
    {
        // An out-of-range player index is ignored here, but clipIndex is passed on unchecked.
        if (0 <= animationIndex && animationIndex < this.animationPlayers.Length)
        {
            this.animationPlayers[animationIndex].Play(clipIndex);
        }
    }
}
