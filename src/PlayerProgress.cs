/*
 * Random picks one element by sorting on random keys, and gives default for an empty sequence.
 * HookData holds hook colour, type and scale, and Clone makes a shallow copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using E = Utils;
using Utils;

public static class LinqRandomExtension
{

   

    public static T Random<T>(this IEnumerable<T> list)
    {
        if (!list.Any())
            return default(T);
        // The sequence is enumerated twice, once by Any and once by OrderBy.
        return list.OrderBy(t => UnityEngine.Random.value).First();
    }
}

[Serializable]
public class HookData
{
    public Color hookColor;
    public HookType hookType = HookType.Normal;
    public float hookScale = 1;
    public enum HookType
    {
        Normal,
        Better,
        Golden,
    }

    public HookData Clone()
    {
        return (HookData)this.MemberwiseClone();
    }
}
