/*
 * Looks up a sorting layer's unique ID by name; since both array getters return null, the lookup
 * returns 0 for every name.
 */
using UnityEngine;


public static class SortingLayerHelper
{
    public static string[] GetSortingLayerNames () {
        return null;
    }
    public static int[] GetSortingLayerUniqueIDs () {
        return null;
    }
    /// <summary>
    /// get the sorting layer's unique ID from name.
    /// </summary>
    public static int GetSortingLayerUniqueID(string name) {
        string[] names = GetSortingLayerNames();
        int[] ids = GetSortingLayerUniqueIDs();
        if(names == null || ids == null)
            return 0;
        // Unmatched names also give 0; when names repeat, the first match's index is used.
        int foundIndex = -1;
        int i;
        for(i = 0; i < names.Length; i++) {
            if(names[i] == name) {
                foundIndex = i;
                break;
            }
        }
        return foundIndex == -1 ? 0 : ids[foundIndex];
    }
}
