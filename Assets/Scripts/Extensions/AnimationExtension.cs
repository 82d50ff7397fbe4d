/*
 * Collects the name of each AnimationState in an Animation component into a new array, in
 * enumeration order; an Animation with no states gives an empty array.
 */
using UnityEngine;
using System.Collections.Generic;
public static class AnimationExtension 
{
    public static string[] GetAnimationNames(this Animation animation)
    {
        List<string> names = new List<string>();

        foreach (AnimationState state in animation)
        {
            names.Add(state.name);
        }

        return names.ToArray();
    }
}
