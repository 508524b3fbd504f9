using System.Collections.Generic;

/// <summary>
/// Shuffles a list in place with UnityEngine.Random.
/// </summary>
public static class ListReshuffle
{
    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }
}
